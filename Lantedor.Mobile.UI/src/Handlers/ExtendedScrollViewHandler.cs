/*
 * Lets ScrollEnabled turn scrolling off on the Android scroll view. Disabling saves both scroll
 * bar visibilities, hides the bars, resets the offset to zero and clears the flag. Enabling
 * restores the saved visibilities. While the flag is false, every platform scroll event snaps the
 * view back to the start.
 */
using AndroidX.Core.Widget;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Handlers;

public class ExtendedScrollViewHandler : ScrollViewHandler
{
    private Microsoft.Maui.ScrollBarVisibility _verticalScrollBarVisibilityBeforeDisablingScroll;
    private Microsoft.Maui.ScrollBarVisibility _horizontalScrollBarVisibilityBeforeDisablingScroll;
    private bool _isScrollingEnabled = true;

    /// <summary>
    /// Guards the flag and the saved visibilities, so the check-then-change in EnableScrolling and
    /// DisableScrolling happens as one step.
    /// </summary>
    private object _registerLock = new();

    private static readonly PropertyMapper<ExtendedScrollView, ExtendedScrollViewHandler> PropertyMapper = new(Mapper)
    {
        ["ScrollEnabled"] = MapScrollEnabled,
    };

    public ExtendedScrollViewHandler() : base(PropertyMapper)
    {
    }

    protected override void ConnectHandler(MauiScrollView platformView)
    {
        base.ConnectHandler(platformView);
        platformView.ScrollChange += OnScrollChange;
    }

    protected override void DisconnectHandler(MauiScrollView platformView)
    {
        base.DisconnectHandler(platformView);
        platformView.ScrollChange -= OnScrollChange;
    }

    public static void MapScrollEnabled(ExtendedScrollViewHandler handler, ExtendedScrollView view)
    {
        if (view.ScrollEnabled)
        {
            handler.EnableScrolling(view);
            return;
        }

        handler.DisableScrolling(view);
    }

    #region Private Methods

    private void DisableScrolling(ExtendedScrollView view)
    {
        lock (_registerLock)
        {
            // Repeated disables return early, so the saved visibilities are not overwritten with
            // Never.
            if (!_isScrollingEnabled)
            {
                return;
            }

            // Saved before being set to Never, so EnableScrolling can put back what the view had.
            _verticalScrollBarVisibilityBeforeDisablingScroll = view.VerticalScrollBarVisibility;
            _horizontalScrollBarVisibilityBeforeDisablingScroll = view.HorizontalScrollBarVisibility;

            view.VerticalScrollBarVisibility = Microsoft.Maui.ScrollBarVisibility.Never;
            view.HorizontalScrollBarVisibility = Microsoft.Maui.ScrollBarVisibility.Never;

            PlatformView.VerticalScrollBarEnabled = false;
            PlatformView.SmoothScrollingEnabled = false;

            ScrollToStart();

            _isScrollingEnabled = false;
        }
    }

    private void EnableScrolling(ExtendedScrollView view)
    {
        lock (_registerLock)
        {
            if (_isScrollingEnabled)
            {
                return;
            }

            view.VerticalScrollBarVisibility = _verticalScrollBarVisibilityBeforeDisablingScroll;
            view.HorizontalScrollBarVisibility = _horizontalScrollBarVisibilityBeforeDisablingScroll;

            PlatformView.VerticalScrollBarEnabled = true;
            PlatformView.SmoothScrollingEnabled = true;

            _isScrollingEnabled = true;
        }
    }

    private void OnScrollChange(object? sender, NestedScrollView.ScrollChangeEventArgs e)
    {
        // The user can still drag while disabled; resetting on each change keeps the content
        // pinned at the start.
        if (!_isScrollingEnabled)
        {
            ScrollToStart();
        }
    }

    private void ScrollToStart()
    {
        PlatformView.ScrollX = PlatformView.ScrollY = 0;
    }

    #endregion //Private Methods
}
