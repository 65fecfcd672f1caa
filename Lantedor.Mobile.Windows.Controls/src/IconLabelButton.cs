/*
 * Builds the button once: an icon label and a text label side by side inside a rounded border,
 * each bound to the button's own properties with the button as source. Sizes, fill and outline
 * follow their properties through bindings; the icon colour is the exception, handled in
 * OnIconColorChanged because it switches between a dynamic resource and a fixed colour. A tap
 * recognizer on the border calls OnTapped, which decides whether Command runs.
 */
using System.Windows.Input;
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// Rounded button showing an optional font icon and an optional text. Tapping it runs
/// <see cref="Command"/> with <see cref="CommandParameter"/> when the command allows it and the
/// button is enabled.
/// </summary>
public class IconLabelButton : ContentView
{
    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(IconLabelButton), null);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(IconLabelButton), null);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(IconLabelButton), null);

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(IconLabelButton), null);

    /// <summary>
    /// Fill of the button; transparent by default.
    /// </summary>
    public static readonly BindableProperty BgColorProperty =
        BindableProperty.Create(nameof(BgColor), typeof(Color), typeof(IconLabelButton), Colors.Transparent);

    /// <summary>
    /// Outline of the button; none by default.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(IconLabelButton), Colors.Transparent);

    /// <summary>
    /// Colour of the icon; the foreground colour when not set.
    /// </summary>
    public static readonly BindableProperty IconColorProperty =
        BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconLabelButton), null,
            propertyChanged: (bindable, _, newValue) => ((IconLabelButton)bindable).OnIconColorChanged((Color)newValue));

    /// <summary>
    /// Defaults are 20 for the icon and 14 for the text; each is bound to its own label's FontSize,
    /// so the two scale separately.
    /// </summary>
    public static readonly BindableProperty IconFontSizeProperty =
        BindableProperty.Create(nameof(IconFontSize), typeof(double), typeof(IconLabelButton), 20d);

    public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(nameof(FontSize), typeof(double), typeof(IconLabelButton), 14d);

    /// <summary>
    /// Kept so the static IconColor callback can reach the icon label; it is assigned in the
    /// constructor, before any property can be set on the instance.
    /// </summary>
    private readonly Label _icon;

    public IconLabelButton()
    {
        var icon = _icon = new Label { FontFamily = "GenFont", VerticalOptions = LayoutOptions.Center };
        icon.SetBinding(Label.FontSizeProperty, new Binding(nameof(IconFontSize), source: this));
        icon.SetBinding(Label.TextProperty, new Binding(nameof(Icon), source: this));
        icon.SetBinding(IsVisibleProperty, new Binding(nameof(Icon), source: this, converter: new IsStringNotEmptyToBooleanConverter()));
        // The starting colour: IconColor defaults to null and its callback runs only when the
        // value changes, so without this line the icon would have no themed colour.
        icon.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

        var text = new Label { VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
        text.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
        text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        text.SetBinding(IsVisibleProperty, new Binding(nameof(Text), source: this, converter: new IsStringNotEmptyToBooleanConverter()));
        text.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

        // Padding is horizontal only, 12 on each side; the height comes from the content or from a
        // size set on the button. The inner stack centres icon and text, with 8 units between them
        // when both are shown.
        var border = new Border
        {
            StrokeThickness = 1,
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 4 },
            Padding = new Thickness(12, 0),
            Content = new HorizontalStackLayout
            {
                Spacing = 8,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { icon, text },
            },
        };
        border.SetBinding(Border.BackgroundColorProperty, new Binding(nameof(BgColor), source: this));
        border.SetBinding(Border.StrokeProperty, new Binding(nameof(BorderColor), source: this));

        // The recognizer sits on the border, so taps anywhere in the rounded area, padding
        // included, reach OnTapped.
        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) => OnTapped();
        border.GestureRecognizers.Add(tap);

        Content = border;
    }

    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public Color BgColor
    {
        get => (Color)GetValue(BgColorProperty);
        set => SetValue(BgColorProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public Color IconColor
    {
        get => (Color)GetValue(IconColorProperty);
        set => SetValue(IconColorProperty, value);
    }

    public double IconFontSize
    {
        get => (double)GetValue(IconFontSizeProperty);
        set => SetValue(IconFontSizeProperty, value);
    }

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    /// <summary>
    /// A colour replaces the dynamic resource with a fixed TextColor; setting IconColor back to
    /// null re-applies the ForegroundColor resource, so the icon follows the theme again. For
    /// example, setting Red and then null gives a red icon, then the themed one.
    /// </summary>
    private void OnIconColorChanged(Color color)
    {
        if (color == null)
        {
            _icon.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        }
        else
        {
            _icon.TextColor = color;
        }
    }

    private void OnTapped()
    {
        // A null Command makes the comparison with true fail, so nothing runs. CanExecute is asked
        // on each tap with the current CommandParameter; nothing here listens to
        // CanExecuteChanged, so IsEnabled does not follow it.
        if (IsEnabled && Command?.CanExecute(CommandParameter) == true)
        {
            Command.Execute(CommandParameter);
        }
    }
}
