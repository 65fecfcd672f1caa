/*
 * Returns true when the bound value's text contains at least one non-whitespace character.
 */
using Lantedor.Mobile.Core.Converter;
using System;
using System.Globalization;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class IsStringNotEmptyToBooleanConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return false;

            var stringValue = value.ToString();

            // Blank text such as "  " gives false; " a" gives true.
            return !string.IsNullOrEmpty(stringValue) && !string.IsNullOrWhiteSpace(stringValue);
        }
    }
}
