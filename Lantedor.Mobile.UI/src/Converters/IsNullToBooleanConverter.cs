/*
 * Reports whether the bound value is null or an empty string, optionally inverted.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class IsNullToBooleanConverter : OneWayValueConverter
    {
        public bool IsInverted { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty string counts as null, so "" gives true, but whitespace " " gives false.
            var isNull = value is string ? string.IsNullOrEmpty(value.ToString()) : value == null;

            return IsInverted ? !isNull : isNull;
        }
    }
}
