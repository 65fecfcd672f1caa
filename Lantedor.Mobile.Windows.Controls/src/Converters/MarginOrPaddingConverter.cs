/*
 * Turns a bound double into a Thickness that applies that amount on one configured side only, so
 * one number can drive a single margin or padding edge.
 */
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public class MarginOrPaddingConverter : OneWayValueConverter
    {
        /// <summary>
        /// Set from markup to choose the edge. Any value outside the four handled directions gives
        /// a zero thickness.
        /// </summary>
        public Direction Side { get; set; }

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed double qualifies. A boxed int such as 12 is not a double, so it yields
            // a zero thickness instead of 12.
            if (value is not double dblValue)
            {
                return new Thickness();
            }

            // For example, Side Top with 12.0 gives Thickness(0, 12, 0, 0), with the other three
            // edges left at zero.
            return Side switch
            {
                Direction.Left => new Thickness(dblValue, 0, 0, 0),
                Direction.Top => new Thickness(0, dblValue, 0, 0),
                Direction.Right => new Thickness(0, 0, dblValue, 0),
                Direction.Bottom => new Thickness(0, 0, 0, dblValue),
                _ => new Thickness()
            };
        }
    }
}
