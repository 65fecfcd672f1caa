using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Converters
{
    /// <summary>
    /// Use Application resource dictionnary to reference true / false color
    /// <Application.Resources>
    /// <Color x:Key="CheckboxOffBackgroundColor">Red</Color>
    /// <Color x:Key="CheckboxOnBackgroundColor">Green</Color>
    /// </ Application.Resources >
    /// <converters:BoolToBackgroundColorConverter x:Key="BoolToBackgroundColor" TrueColor = "CheckboxOnBackgroundColor" FalseColor="CheckboxOffBackgroundColor"/>
    /// <Label Text="" BackgroundColor="{Binding Source={x:Reference switch1}, Path=IsOn, Converter={StaticResource BoolToBackgroundColor}" />
    /// </code>
    /// </summary>
    public class BoolToBackgroundColorConverter : OneWayValueConverter
    {
        /// <summary>
        /// These are keys into Application.Current.Resources, not colour names. The defaults must
        /// exist as resource keys.
        /// </summary>
        public string TrueColor { get; set; } = "Accent";
        public string FalseColor { get; set; } = "Transparent";

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var boolValue = false;

            if (value is bool valueAsBool)
            {
                boolValue = valueAsBool;
            }
            else
            {
                // Null and non-bool values use the false colour. A missing key or a non-Color
                // resource throws.
                return (Color)Application.Current.Resources[FalseColor];
            }

            return boolValue
                ? (Color)Application.Current.Resources[TrueColor]
                : (Color)Application.Current.Resources[FalseColor];
        }
    }
}
