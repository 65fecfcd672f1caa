/*
 * Android list renderer that adds scroll-to-top, keyboard dismissal on scroll and a long-press
 * command to ExtendedListView. Element changes and disposal both call Unregister to detach
 * handlers. Property changes toggle the long-press and scroll handlers at runtime. Unregister
 * chooses which native handlers to remove from the list's current flag values, so the flags and
 * the attached handlers must stay in step.
 */
using System.ComponentModel;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Controls.Platform;

using Microsoft.Maui.Controls;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Renderers;

public class ExtendedListViewRenderer : ListViewRenderer
{
    #region Variables

    private bool _disposed;
    private IKeyboardService _keyboardService;

    #endregion

    #region Constructors

    public ExtendedListViewRenderer(Android.Content.Context context)
        : base(context)
    {
        _keyboardService = InstanceResolver.Resolve<IKeyboardService>()!;
    }

    #endregion

    #region Methods

    /// <summary>
    /// The _disposed guard makes a second call skip both unregistering and the base disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            if (Element is ExtendedListView list)
            {
                Unregister(list);
            }
        }
        _disposed = true;
        base.Dispose(disposing);
    }

    protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
    {
        base.OnElementChanged(e);

        if (e.OldElement is ExtendedListView oldList)
        {
            Unregister(oldList);
        }

        if (e.NewElement is ExtendedListView newList)
        {
            newList.ScrollToTopRequested += OnScrollToTopRequested;

            // Native handlers are attached only when the control exists. The scroll-to-top
            // subscription above does not depend on it.
            if (Control != null)
            {
                if (newList.KeyboardDismissOnScroll)
                {
                    Control.ScrollStateChanged += HideKeyboard;
                }

                if (newList.ItemLongPressCommand != null)
                {
                    Control.ItemLongClick += ExecuteLongPress;
                }

                // Overscroll is allowed only when the content is large enough to scroll.
                Control.OverScrollMode = Android.Views.OverScrollMode.IfContentScrolls;
            }
        }
    }

    /// <summary>
    /// Scrolls smoothly to the first row with no offset. Nothing happens before the native control
    /// exists.
    /// </summary>
    private void OnScrollToTopRequested(object? sender, EventArgs e)
    {
        Control?.SmoothScrollToPositionFromTop(0, 0);
    }

    protected override void OnElementPropertyChanged(
        object sender,
        PropertyChangedEventArgs e
    )
    {
        base.OnElementPropertyChanged(sender, e);
        if (sender is ExtendedListView autoSizeListView)
        {
            if (e.PropertyName == nameof(autoSizeListView.ItemLongPressCommand))
            {
                // Removing before adding keeps the long-press handler attached at most once,
                // however often the command changes.
                Control.ItemLongClick -= ExecuteLongPress;
                if (autoSizeListView.ItemLongPressCommand != null)
                    Control.ItemLongClick += ExecuteLongPress;
            }

            if (e.PropertyName == nameof(autoSizeListView.KeyboardDismissOnScroll))
            {
                if (autoSizeListView.KeyboardDismissOnScroll)
                    Control.ScrollStateChanged += HideKeyboard;
                else
                    Control.ScrollStateChanged -= HideKeyboard;
            }
        }
    }

    private void Unregister(ExtendedListView listView)
    {
        listView.ScrollToTopRequested -= OnScrollToTopRequested;
        if (Control != null)
        {
            if (listView.ItemLongPressCommand != null)
            {
                Control.ItemLongClick -= ExecuteLongPress;
            }

            if (listView.KeyboardDismissOnScroll)
            {
                Control.ScrollStateChanged -= HideKeyboard;
            }
        }
    }

    /// <summary>
    /// Each native row item is expected to expose an Instance property. Its value, read by
    /// reflection, is what the command receives. A row without that property passes null to
    /// CanExecute and Execute.
    /// </summary>
    private void ExecuteLongPress(object? sender, Android.Widget.AdapterView.ItemLongClickEventArgs e)
    {
        if (Element is ExtendedListView list)
        {
            var item = Control?.GetItemAtPosition(e.Position);
            var itemType = item?.GetType();

            var entity = itemType?.GetProperty("Instance")?.GetValue(item);
            if (list.ItemLongPressCommand?.CanExecute(entity) ?? false)
            {
                list.ItemLongPressCommand?.Execute(entity);
            }
        }
    }

    private void HideKeyboard(
        object sender,
        Android.Widget.AbsListView.ScrollStateChangedEventArgs e
    )
    {
        // Runs on every scroll state change, but hides the keyboard only when it is showing.
        if (_keyboardService.IsKeyboardShowing())
            _keyboardService.HideKeyboard();
    }
    #endregion
}
