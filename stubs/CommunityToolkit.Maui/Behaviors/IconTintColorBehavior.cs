// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
namespace CommunityToolkit.Maui.Behaviors;

/// <summary>
/// Holds the colour an icon is tinted with. Tinting the pixels is the platform image view's work,
/// and this host has none, so the colour is kept on the behavior for whoever draws the icon.
/// </summary>
public class IconTintColorBehavior : Behavior<View>
{
    public static readonly BindableProperty TintColorProperty =
        BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(IconTintColorBehavior));

    public Color TintColor
    {
        get => (Color)GetValue(TintColorProperty);
        set => SetValue(TintColorProperty, value);
    }
}
