/*
 * Joins the items of a bound sequence into one string, by default one item per line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class EnumerableToStringConverter : OneWayValueConverter
    {
        public string Separator { get; set; } = Environment.NewLine;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only reference-type sequences match IEnumerable<object> through covariance, so a
            // List<int> falls through and yields an empty string.
            if (value is IEnumerable<object> enumerable)
            {
                return string.Join(Separator, enumerable);
            }

            return string.Empty;
        }
    }
}
