/*
 * Compares the bound value's text with a string parameter, ignoring case by default.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class IsStringEqualToBooleanConverter : OneWayValueConverter
    {
        public bool IgnoreCase { get; set; } = true;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing or non-string parameter always yields false.
            if (parameter is string parameterStr)
            {
                // Null becomes an empty string, so it matches an empty parameter; other values
                // compare through ToString, e.g. the number 5 matches "5".
                var valueStr = value?.ToString() ?? "";

                var comp = IgnoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;

                return string.Equals(parameterStr, valueStr, comp);
            }

            return false;
        }
    }
}
