/*
 * Stacks an IconView above a centred Label. Each bindable property pushes its new value into the
 * matching child from its propertyChanged callback, so the children change only through these
 * properties.
 */
using Lantedor.Client.Enums;

namespace Lantedor.Mobile.UI.Components;

/// <summary>
/// A tip: an icon above a centred text, shown where a list has nothing to show.
/// </summary>
public class TipView : VerticalStackLayout
{
    /// <summary>
    /// The callbacks run only on an actual change. At their default values the children keep their
    /// initial state: no icon and no text.
    /// </summary>
    public static readonly BindableProperty PlaceholderIconProperty = BindableProperty.Create(
        nameof(PlaceholderIcon), typeof(Icons), typeof(TipView), Icons.none,
        propertyChanged: (bindable, _, newValue) => ((TipView)bindable)._icon.Source = (Icons)newValue);

    public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(
        nameof(PlaceholderText), typeof(string), typeof(TipView), null,
        propertyChanged: (bindable, _, newValue) => ((TipView)bindable)._text.Text = (string)newValue);

    /// <summary>
    /// The default of 16 matches the label's initial FontSize, so the callback not firing at the
    /// default still leaves the two consistent.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
        nameof(FontSize), typeof(double), typeof(TipView), 16d,
        propertyChanged: (bindable, _, newValue) => ((TipView)bindable)._text.FontSize = (double)newValue);

    /// <summary>
    /// Field initializers run before the constructor body, so both children exist before any
    /// propertyChanged callback can reach them. The icon size of 64 is fixed and not exposed.
    /// </summary>
    private readonly IconView _icon = new() { FontSize = 64, HorizontalOptions = LayoutOptions.Center };
    private readonly Label _text = new() { FontSize = 16, HorizontalTextAlignment = TextAlignment.Center };

    public TipView()
    {
        Children.Add(_icon);
        Children.Add(_text);
    }

    public Icons PlaceholderIcon
    {
        get => (Icons)GetValue(PlaceholderIconProperty);
        set => SetValue(PlaceholderIconProperty, value);
    }

    public string PlaceholderText
    {
        get => (string)GetValue(PlaceholderTextProperty);
        set => SetValue(PlaceholderTextProperty, value);
    }

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }
}
