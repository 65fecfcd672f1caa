/*
 * Multi-binding converter that builds a font-based image from an Icons value and a Color. The
 * glyph comes from GetIcon, the family is "GenFont", and the size is the platform's named "Title"
 * font size.
 */
using System;
using System.Globalization;
using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public class IconsToFontImageSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// One FontSizeConverter per converter instance is reused to resolve the named size on
        /// every call.
        /// </summary>
        private FontSizeConverter _fontSizeConverter = new FontSizeConverter();
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Icons icon;
            // The binding must supply exactly two values in this order: the Icons value first and
            // the Color second. A wrong count or wrong type returns null, so no image is shown.
            if (values.Length != 2 || values[0] is not Icons iconsValue)
                return null;

            icon = iconsValue;

            if (values[1] is not Color color)
                return null;

            // A new FontImageSource is built on each conversion, so a change to either bound value
            // produces a fresh image.
            return new FontImageSource
            {
                Glyph = icon.GetIcon(),
                Size = (double) _fontSizeConverter.ConvertFromInvariantString("Title"),
                FontFamily = "GenFont",
                Color = color
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
