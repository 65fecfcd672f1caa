/*
 * Chooses IsNullObject for a null or empty-string value and IsNotNullObject for everything else.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public class IsNullToObjectConverter : OneWayValueConverter
    {
        public object IsNullObject { get; set; }
        public object IsNotNullObject { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A whitespace-only string is not empty here, so it selects IsNotNullObject.
            var isNull = value is string ? string.IsNullOrEmpty(value.ToString()) : value == null;
            return isNull ? IsNullObject : IsNotNullObject;
        }
    }
}
