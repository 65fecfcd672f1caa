using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Converts the screen size in a thickness for margin/padding.
    /// </summary>
    internal sealed class ScreenHeightToMarginConverter : OneWayValueConverter
    {
        /// <summary>
        /// Converts the screen size in a thickness for margin/padding.
        /// </summary>
        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Negates the height into a bottom margin, for example 300 giving (0,0,0,-300). A null
            // or non-double value throws on the cast.
            return new Microsoft.Maui.Thickness(0, 0, 0, -(double) value);
        }
    }
}
