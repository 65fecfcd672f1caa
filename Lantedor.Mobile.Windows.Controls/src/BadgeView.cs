namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// Rounded badge showing a short <see cref="Text"/>, such as an item count, in the notification
/// badge colour.
/// </summary>
public class BadgeView : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), null,
            propertyChanged: (bindable, _, newValue) => ((BadgeView)bindable)._label.Text = (string)newValue);

    private readonly Label _label = new()
    {
        FontSize = 12,
        TextColor = Colors.White,
        HorizontalTextAlignment = TextAlignment.Center,
        VerticalTextAlignment = TextAlignment.Center,
    };

    public BadgeView()
    {
        var border = new Border
        {
            StrokeThickness = 0,
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 10 },
            Padding = new Thickness(6, 1),
            MinimumWidthRequest = 20,
            Content = _label,
        };
        border.SetDynamicResource(BackgroundColorProperty, "NotificationBadgeView");
        Content = border;
    }

    /// <summary>
    /// Text shown in the badge.
    /// </summary>
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
