/*
 * Image subclass that adds one bindable property, TintColor, which defaults to black and binds
 * one-way. The class only stores the value and returns it through GetValue and SetValue.
 */
namespace Lantedor.Mobile.UI.Components;

public class ExtendedImage : Image
{
    public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor),
                                                                                        typeof(Color),
                                                                                        typeof(ExtendedImage),
                                                                                        Colors.Black,
                                                                                        BindingMode.OneWay);

    public Color TintColor
    {
        get => (Color)GetValue(TintColorProperty);
        set => SetValue(TintColorProperty, value);
    }
}
