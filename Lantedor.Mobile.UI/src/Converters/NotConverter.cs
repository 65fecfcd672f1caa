/*
 * Negates a bound bool; with IsInverted it passes the bool through unchanged.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class NotConverter : OneWayValueConverter
    {
        public bool IsInverted { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                return IsInverted ? boolValue : !boolValue;
            }

            // Non-bool input returns IsInverted, which is false by default.
            return IsInverted;
        }
    }
}
