/*
 * ListView subclass that adds a keyboard-dismiss flag, a long-press command and a scroll-to-top
 * request. ScrollToTop does not move the list itself; it raises ScrollToTopRequested so a
 * subscriber can do the scrolling, and with no subscriber the call does nothing.
 */
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Components;

public class ExtendedListView : ListView
{
    public ExtendedListView()
    {
    }

    /// <summary>
    /// Protected, so only subclasses choose a caching strategy; the public constructor keeps the
    /// base default.
    /// </summary>
    protected ExtendedListView(ListViewCachingStrategy cachingStrategy)
        : base(cachingStrategy)
    {
    }

    /// <summary>
    /// Defaults to true and is bound one-way.
    /// </summary>
    public static readonly BindableProperty KeyboardDismissOnScrollProperty = BindableProperty.Create(nameof(KeyboardDismissOnScroll),
                                                                                                       typeof(bool),
                                                                                                       typeof(ExtendedListView),
                                                                                                       true,
                                                                                                       BindingMode.OneWay);

    /// <summary>
    /// No default value is given, so ItemLongPressCommand stays null until it is set or bound.
    /// </summary>
    public static readonly BindableProperty ItemLongPressCommandProperty = BindableProperty.Create(nameof(ItemLongPressCommand),
                                                                                                   typeof(ICommand),
                                                                                                   typeof(ExtendedListView));

    public bool KeyboardDismissOnScroll
    {
        get => (bool)GetValue(KeyboardDismissOnScrollProperty);
        set => SetValue(KeyboardDismissOnScrollProperty, value);
    }

    public ICommand ItemLongPressCommand
    {
        get => (ICommand)GetValue(ItemLongPressCommandProperty);
        set => SetValue(ItemLongPressCommandProperty, value);
    }

    public event EventHandler ScrollToTopRequested;

    public void ScrollToTop()
    {
        ScrollToTopRequested?.Invoke(this, EventArgs.Empty);
    }
}
