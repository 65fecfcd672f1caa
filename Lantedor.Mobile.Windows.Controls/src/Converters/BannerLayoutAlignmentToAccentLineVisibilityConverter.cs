/*
 * Shows the banner's accent line only on the side opposite the banner's horizontal alignment,
 * where LinePosition names the side this line sits on. For example, alignment Start with
 * LinePosition End gives true, while Center, Fill, or any value that is not LayoutOptions gives
 * false.
 */
using Lantedor.Mobile.Core.Converter;
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Class <c>BannerLayoutAlignmentToAccentLineVisibilityConverter</c> Converts layout alignment to visibility of the banner accent line.
    /// </summary>
    public class BannerLayoutAlignmentToAccentLineVisibilityConverter : OneWayValueConverter
    {
        public LayoutAlignment LinePosition { get; set; } = LayoutAlignment.Start;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is LayoutOptions alignment)
            {
                switch (alignment.Alignment)
                {
                    case LayoutAlignment.Start: return LinePosition == LayoutAlignment.End;
                    case LayoutAlignment.End: return LinePosition == LayoutAlignment.Start;
                }
            }

            return false;
        }
    }
}
