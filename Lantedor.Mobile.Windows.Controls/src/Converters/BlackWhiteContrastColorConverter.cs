/*
 * Picks black or white as a contrasting color by weighting the 0–255 channels by 0.299, 0.587 and
 * 0.114 and comparing the sum with 186. Pure yellow (255, 255, 0) scores about 226, so it gets
 * black; input that is not a color also gets black.
 */
using Lantedor.Mobile.Core.Converter;
using System;
using System.Globalization;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public class BlackWhiteContrastColorConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
            {
                return Convert(color);
            }

            return Colors.Black;
        }

        public static Color Convert(Color color)
        {
            byte R = (byte)(color.Red * 255);
            byte G = (byte)(color.Green * 255);
            byte B = (byte)(color.Blue * 255);

            if (R * 0.299 + G * 0.587 + B * 0.114 > 186)
            {
                return Colors.Black;
            }

            return Colors.White;
        }
    }
}
