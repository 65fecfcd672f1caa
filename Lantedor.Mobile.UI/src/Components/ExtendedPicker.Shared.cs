/*
 * Picker subclass that adds a bindable FontSize, which defaults to 14 and binds one-way. The class
 * only stores the value.
 */
namespace Lantedor.Mobile.UI.Components;

public class ExtendedPicker : Picker
{
    public static BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize),
                                                                              typeof(double),
                                                                              typeof(ExtendedPicker),
                                                                              14.0d,
                                                                              BindingMode.OneWay);

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }
}
