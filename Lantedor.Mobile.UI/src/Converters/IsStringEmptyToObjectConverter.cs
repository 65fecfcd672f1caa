/*
 * Returns TrueObject for a null value, a non-string value or a blank string, and FalseObject for a
 * string with visible content.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class IsStringEmptyToObjectConverter : OneWayValueConverter
    {
        public object FalseObject { get; set; }
        public object TrueObject { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string result)
            {
                // Whitespace-only text counts as empty here, so "  " gives TrueObject.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return TrueObject;
                }
                else
                {
                    return FalseObject;
                }
            }

            // Null and any non-string value, such as a number, fall back to TrueObject.
            return TrueObject;
        }
    }
}
