// Stands in for the phone and MAUI's Android platform: creates the app's window the way the Android activity does, without native views.
using System.Reflection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;

namespace Lantedor.Host;

/// <summary>
/// The host's part of MAUI's platform layer: the dialogs service, the window with a handler that
/// has no native view, and the window's life cycle.
/// </summary>
public static class HostPlatform
{
    // The keys under which MAUI looks up dialog presenters in the window's services.
    private const string DisplayAlertKey = "Microsoft.Maui.Controls.DisplayAlert";
    private const string DisplayActionSheetKey = "Microsoft.Maui.Controls.DisplayActionSheet";
    private const string DisplayPromptKey = "Microsoft.Maui.Controls.DisplayPrompt";

    /// <summary>
    /// Gets the dialogs the pages open.
    /// </summary>
    public static ConsoleDialogs Dialogs { get; } = new();

    /// <summary>
    /// Registers the host's dialogs as MAUI's alert, action sheet and prompt presenters.
    /// </summary>
    public static MauiAppBuilder UseConsoleHost(this MauiAppBuilder builder)
    {
        DependencyService.Register<IFontNamedSizeService, HostFontNamedSizeService>();
        builder.Services.AddKeyedSingleton<Func<Page, AlertArguments, Task<bool>>>(DisplayAlertKey, (_, _) => Dialogs.ShowAlert);
        builder.Services.AddKeyedSingleton<Func<Page, ActionSheetArguments, Task<string>>>(DisplayActionSheetKey, (_, _) => Dialogs.ShowActionSheet);
        builder.Services.AddKeyedSingleton<Func<Page, PromptArguments, Task<string>>>(DisplayPromptKey, (_, _) => Dialogs.ShowPrompt);
        return builder;
    }

    /// <summary>
    /// Resolves the application (which sets <see cref="Application.Current"/>), creates its window
    /// as the activity does and gives the window a handler. <see cref="StartWindow"/> then starts it.
    /// </summary>
    public static Window CreateWindow(MauiApp mauiApp)
    {
        var application = mauiApp.Services.GetRequiredService<IApplication>();
        var scope = mauiApp.Services.CreateScope();
        var context = new MauiContext(scope.ServiceProvider);
        var window = (Window)application.CreateWindow(new ActivationState(context));

        var handler = new ConsoleWindowHandler();
        handler.SetMauiContext(context);
        window.Handler = handler;

        // The platform's window subscribes its alert manager to the dialog presenters; on this
        // platform-less target MAUI leaves that to the host.
        var alertManager = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(window);
        alertManager?.GetType().GetMethod("Subscribe", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, Type.EmptyTypes)?.Invoke(alertManager, null);

        EnablePages(window);
        return window;
    }

    /// <summary>
    /// Runs the window's created and activated steps, which start the application.
    /// </summary>
    public static void StartWindow(Window window)
    {
        ((IWindow)window).Created();
        ((IWindow)window).Activated();
        EnablePages(window);
    }

    /// <summary>
    /// Sends the window to the background and stops it, as when the user leaves the app.
    /// </summary>
    public static void StopWindow(Window window)
    {
        ((IWindow)window).Deactivated();
        ((IWindow)window).Stopped();
    }

    /// <summary>
    /// Marks every page the window shows as shown on the platform, so their pending dialogs open,
    /// and gives each page not yet laid out the phone screen's size, as the platform's first layout
    /// pass does (pages wait for it to start their entrance).
    /// </summary>
    public static void EnablePages(Window window)
    {
        foreach (var page in AllPages(window))
        {
            if (!page.IsPlatformEnabled)
            {
                page.IsPlatformEnabled = true;
            }

            AppDevice.HostCameraPreviewHandler.Attach(page);

            if (page.Width < 0)
            {
                var display = DeviceDisplay.Current.MainDisplayInfo;
                page.Frame = new Rect(0, 0, display.Width / display.Density, display.Height / display.Density);
            }
        }
    }

    /// <summary>
    /// Every page held by the window: the root, navigation stacks, flyout and detail, tabs and modals.
    /// </summary>
    public static IEnumerable<Page> AllPages(Window window)
    {
        var seen = new HashSet<Page>();
        var pending = new Stack<Page>();
        if (window?.Page != null)
        {
            pending.Push(window.Page);
            foreach (var modal in window.Page.Navigation.ModalStack)
            {
                pending.Push(modal);
            }
        }

        while (pending.Count > 0)
        {
            var page = pending.Pop();
            if (page == null || !seen.Add(page))
            {
                continue;
            }

            yield return page;
            switch (page)
            {
                case FlyoutPage flyout:
                    pending.Push(flyout.Flyout);
                    pending.Push(flyout.Detail);
                    break;
                case NavigationPage navigation:
                    foreach (var child in navigation.Navigation.NavigationStack)
                    {
                        pending.Push(child);
                    }

                    break;
                case TabbedPage tabbed:
                    foreach (var child in tabbed.Children)
                    {
                        pending.Push(child);
                    }

                    break;
                case Shell shell:
                    if (shell.CurrentPage != null)
                    {
                        pending.Push(shell.CurrentPage);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// A window handler without a native window.
    /// </summary>
    private sealed class ConsoleWindowHandler : WindowHandler
    {
        protected override object CreatePlatformElement() => new object();
    }
}
