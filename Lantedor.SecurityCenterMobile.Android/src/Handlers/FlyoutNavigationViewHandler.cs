/*
 * Shows the flyout menu icon in the main page's toolbar while the navigation stack is shallow. The
 * static constructor appends UpdateNavigationIcon to every RequestNavigation command. Each request
 * therefore recomputes visibility from the stack depth. ConnectHandler finds the MaterialToolbar
 * and starts loading the icon drawable without awaiting it. The drawable and its loading flag are
 * static, so the icon is loaded once and shared by all instances.
 */
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.SecurityCenterMobile.Common.Navigation;
using Google.Android.Material.AppBar;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Storage;

namespace Lantedor.SecurityCenterMobile.Android.Handlers;

public sealed class FlyoutNavigationViewHandler : NavigationViewHandler
{
    /// <summary>
    /// A stack of one or two pages shows the menu icon; three or more pages do not.
    /// </summary>
    private const int MaxDepthToHaveMenuButton = 2;

    private static Drawable? _flyoutMenuDrawable;
    private static bool _isLoadingFlyoutMenuDrawable;

    private bool _isMenuVisible;
    private MaterialToolbar? _toolbar;

    static FlyoutNavigationViewHandler()
    {
        CommandMapper.AppendToMapping<IStackNavigationView, INavigationViewHandler>(nameof(IStackNavigation.RequestNavigation), UpdateNavigationIcon);
    }

    protected override void ConnectHandler(global::Android.Views.View platformView)
    {
        base.ConnectHandler(platformView);

        IMauiContext? mauiContext = MauiContext;
        Guard.IsNotNull(mauiContext, "MauiContext should not be null");

        // Not awaited, so a navigation that comes before the icon is loaded sets a null icon; the
        // loaded icon is applied when the load finishes.
        InitializeIconAsync(mauiContext).FireAndForget();

        // If the main page has no MaterialToolbar, _toolbar stays null and the Guard below throws.
        if (Application.Current?.MainPage is IToolbarElement { Toolbar.Handler.PlatformView: MaterialToolbar toolbar })
        {
            _toolbar = toolbar;
        }

        Guard.IsNotNull(_toolbar);
    }

    private void UpdateNavigationIcon(bool isMenuIconVisible)
    {
        _isMenuVisible = isMenuIconVisible;

        // When hidden, nothing is changed, leaving whatever icon other code set on the toolbar.
        if (_isMenuVisible == false)
        {
            return;
        }

        if (_toolbar != null)
        {
            _toolbar.NavigationIcon = _flyoutMenuDrawable;
        }
    }

    public static void UpdateNavigationIcon(INavigationViewHandler handler, IStackNavigation view, object arg)
    {
        if (handler is FlyoutNavigationViewHandler flyoutNavigationViewHandler)
        {
            bool isMenuIconVisible = false;
            if (arg is NavigationRequest request)
            {
                // For example, a two-page stack gives 2 <= 2, which is true, while any argument
                // that is not a NavigationRequest leaves the icon hidden.
                isMenuIconVisible = request.NavigationStack.Count <= MaxDepthToHaveMenuButton;
            }

            flyoutNavigationViewHandler.UpdateNavigationIcon(isMenuIconVisible);
        }
    }

    private async Task InitializeIconAsync(IMauiContext mauiContext)
    {
        // A later handler instance skips loading when the shared drawable exists or another
        // instance is already loading it.
        if (_flyoutMenuDrawable is not null || _isLoadingFlyoutMenuDrawable)
        {
            return;
        }

        _isLoadingFlyoutMenuDrawable = true;
        _flyoutMenuDrawable = await CreateFlyoutMenuIconAsync(mauiContext);
        _isLoadingFlyoutMenuDrawable = false;
        // Reapplies the last requested visibility, so a navigation made while loading gets the
        // icon once it is ready.
        UpdateNavigationIcon(_isMenuVisible);
    }

    private async Task<Drawable> CreateFlyoutMenuIconAsync(IMauiContext mauiContext)
    {
        IImageSourceServiceResult<Drawable>? result = await FlyoutNavigationPageRendererImplementor.CreateFlyoutMenuImage()
            .GetPlatformImageAsync(mauiContext);

        // Throws if the image service returns no result.
        Guard.IsNotNull(result, " Flyout menu icon should not be null");
        return result.Value;
    }
}
