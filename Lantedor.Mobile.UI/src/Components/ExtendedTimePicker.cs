/*
 * Extends the time picker with a bindable border color. It defaults to white at alpha 25 of 255,
 * roughly ten percent opacity, and nothing here draws the border.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Components
{
    public class ExtendedTimePicker : TimePicker
    {
        public static BindableProperty BorderColorProperty = BindableProperty.Create(
            propertyName: nameof(BorderColor),
            returnType: typeof(Color),
            declaringType: typeof(ExtendedTimePicker),
            defaultValue: Color.FromRgba(255, 255, 255, 25),
            defaultBindingMode: BindingMode.TwoWay);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
