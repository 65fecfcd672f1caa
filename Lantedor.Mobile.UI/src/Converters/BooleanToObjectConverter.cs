/*
 * Picks one of two configurable objects from a bool binding value.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public class BooleanToObjectConverter : OneWayValueConverter
    {
        public object FalseObject { get; set; }
        public object TrueObject { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var boolValue = false;

            // Any non-bool input, including null, falls back to FalseObject, so an unset binding
            // shows the false case.
            if (value is bool valueAsBool)
            {
                boolValue = valueAsBool;
            }
            else
            {
                return FalseObject;
            }

            return boolValue ? TrueObject : FalseObject;
        }
    }
}
