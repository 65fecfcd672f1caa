using System;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.Platform;

namespace Lantedor.Mobile.UI.Handlers;

/// <summary>
/// Custom SwipeViewHandler for the Android platform to handle the context bug.
/// </summary>
internal sealed class SwipeViewHandlerDroid : ViewHandler<ISwipeView, MyDroidMauiSwipeView>
{
    /// <summary>
    /// Uses this class's own mappers, which shadow the inherited static Mapper and CommandMapper
    /// names.
    /// </summary>
    public SwipeViewHandlerDroid() : base(Mapper, CommandMapper)
    {
    }

    protected override MyDroidMauiSwipeView CreatePlatformView()
    {
        // The null-forgiving Context assumes creation happens only after a MauiContext is
        // attached.
        var swipeView = new MyDroidMauiSwipeView(Context!)
        {
            CrossPlatformLayout = VirtualView
        };
        // Also gives the platform view the element, in addition to CrossPlatformLayout.
        swipeView.SetElement(VirtualView);
        return swipeView;
    }

    public override void SetVirtualView(IView view)
    {
        base.SetVirtualView(view);

        // The base is expected to have created the platform view already; failing fast avoids a
        // null dereference on the next line.
        _ = PlatformView ?? throw new InvalidOperationException($"{nameof(PlatformView)} should have been set by base class.");

        // Reassigned on every SetVirtualView, so a recycled handler points layout at the current
        // view rather than the one it was created with.
        PlatformView.CrossPlatformLayout = VirtualView;
    }

    /// <summary>
    /// Chains from ViewHandler.ViewMapper, so the common view mappings still apply. MapBackground
    /// is not registered and falls back to the base background mapping.
    /// </summary>
    public static IPropertyMapper<ISwipeView, SwipeViewHandlerDroid> Mapper =
        new PropertyMapper<ISwipeView, SwipeViewHandlerDroid>(ViewHandler.ViewMapper)
        {
            // This is for Issue: "BindingContext bug in SwipeView, when using with DataTemplate"
            // https://github.com/dotnet/maui/issues/10215
            [nameof(ContentView.Content)] = MapContent,
            [nameof(ISwipeView.SwipeTransitionMode)] = MapSwipeTransitionMode,
            [nameof(ISwipeView.LeftItems)] = MapLeftItems,
            [nameof(ISwipeView.TopItems)] = MapTopItems,
            [nameof(ISwipeView.RightItems)] = MapRightItems,
            [nameof(ISwipeView.BottomItems)] = MapBottomItems,
            [nameof(ISwipeView.IsEnabled)] = MapIsEnabled,
        };

    /// <summary>
    /// Overrides <see cref="CommandMapper"/> to maintain the comands from <see cref="ViewHandler.ViewCommandMapper"/>
    /// while also mapping <see cref="ISwipeView"/> specific commands like
    /// <see cref="ISwipeView.Open"/> and <see cref="ISwipeView.Close"/>.
    /// </summary>
    public static CommandMapper<ISwipeView, SwipeViewHandlerDroid> CommandMapper = new(ViewHandler.ViewCommandMapper)
    {
        [nameof(ISwipeView.RequestOpen)] = MapRequestOpen,
        [nameof(ISwipeView.RequestClose)] = MapRequestClose
    };

    public static void MapContent(SwipeViewHandlerDroid handler, ISwipeView swipeView)
    {
        // Fails with a clear message if content is mapped before the handler has its platform
        // view, context and virtual view.
        _ = handler.PlatformView ?? throw new InvalidOperationException($"{nameof(PlatformView)} should have been set by base class.");
        _ = handler.MauiContext ?? throw new InvalidOperationException($"{nameof(MauiContext)} should have been set by base class.");
        _ = handler.VirtualView ?? throw new InvalidOperationException($"{nameof(VirtualView)} should have been set by base class.");

        handler.PlatformView.UpdateContent();
    }

    public static void MapIsEnabled(SwipeViewHandlerDroid handler, ISwipeView swipeView)
    {
        // Swipe gestures follow IsEnabled before the standard enabled mapping runs.
        handler.PlatformView.UpdateIsSwipeEnabled(swipeView.IsEnabled);
        ViewHandler.MapIsEnabled(handler, swipeView);
    }

    public static void MapBackground(SwipeViewHandlerDroid handler, ISwipeView swipeView)
    {
        // Without a background the control falls back to the window background rather than being
        // left transparent.
        if (swipeView.Background == null)
            handler.PlatformView.Control?.SetWindowBackground();
        else
            ViewHandler.MapBackground(handler, swipeView);
    }

    public static void MapSwipeTransitionMode(SwipeViewHandlerDroid handler, ISwipeView swipeView)
    {
        handler.PlatformView.UpdateSwipeTransitionMode(swipeView.SwipeTransitionMode);
    }

    public static void MapRequestOpen(SwipeViewHandlerDroid handler, ISwipeView swipeView, object? args)
    {
        // Requests of another argument type are ignored.
        if (args is not SwipeViewOpenRequest openRequest)
            return;

        handler.PlatformView.OnOpenRequested(openRequest);
    }

    public static void MapRequestClose(SwipeViewHandlerDroid handler, ISwipeView swipeView, object? args)
    {
        if (args is not SwipeViewCloseRequest closeRequest)
            return;

        handler.PlatformView.OnCloseRequested(closeRequest);
    }

    // On Android the SwipeItems are added inside the MyDroidMauiSwipeView control so
    // the handler's lifecycle has no relation to the SwipeItems. However, by having 
    // an empty Mapper we can re-use SwipeViewHandler instead of having to re-implement it.
    public static void MapLeftItems(SwipeViewHandlerDroid handler, ISwipeView view) { }

    public static void MapTopItems(SwipeViewHandlerDroid handler, ISwipeView view) { }

    public static void MapRightItems(SwipeViewHandlerDroid handler, ISwipeView view) { }

    public static void MapBottomItems(SwipeViewHandlerDroid handler, ISwipeView view) { }
}
