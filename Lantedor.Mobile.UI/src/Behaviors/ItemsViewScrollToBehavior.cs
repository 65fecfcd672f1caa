/*
 * Lets a view model scroll an ItemsView by raising ScrollToRequested on an IScrollable bound to
 * Scrollable; the behavior handles that event and scrolls the associated view to the given index.
 * Replacing Scrollable moves the subscription from the old object to the new one, and detaching
 * removes it.
 */
using System;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.UI.Behaviors;

public class ScrollToRequestedEventArgs : EventArgs
{
    public int Index { get; set; }

    public ScrollToRequestedEventArgs(int index) => Index = index;
}

public class ItemsViewScrollToBehavior : BehaviorBase<ItemsView>
{
    public static BindableProperty ScrollableProperty =
        BindableProperty.Create(nameof(Scrollable), typeof(IScrollable), typeof(ItemsViewScrollToBehavior), null,
            propertyChanged: OnScrollablePropertyChanged);

    public IScrollable Scrollable
    {
        get => (IScrollable)GetValue(ScrollableProperty);
        set => SetValue(ScrollableProperty, value);
    }

    private static void OnScrollablePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as ItemsViewScrollToBehavior)?.OnScrollableChanged(oldvalue);
    }

    private void OnScrollableChanged(object oldvalue)
    {
        if (oldvalue is IScrollable oldScrollable)
        {
            oldScrollable.ScrollToRequested -= OnScrollToRequested;
        }

        var newScrollable = Scrollable;
        if (newScrollable != null)
        {
            newScrollable.ScrollToRequested += OnScrollToRequested;
        }
    }

    /// <summary>
    /// The event args must be ScrollToRequestedEventArgs; any other type makes the cast throw.
    /// </summary>
    private void OnScrollToRequested(object sender, EventArgs e)
    {
        ScrollToRequested(((ScrollToRequestedEventArgs)e).Index);
    }

    private void ScrollToRequested(int index)
    {
        if (AssociatedObject == null) return;
        try
        {
            // Scrolls to the item index with group index -1, which addresses an ungrouped item,
            // just far enough to make it visible and with animation; any exception from ScrollTo
            // is written to the console and otherwise ignored.
            AssociatedObject?.ScrollTo(index, -1, ScrollToPosition.MakeVisible, true);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }

    protected override void OnDetachingFrom(BindableObject bindable)
    {
        if (Scrollable != null)
        {
            Scrollable.ScrollToRequested -= OnScrollToRequested;
        }

        base.OnDetachingFrom(bindable);
    }
}
