/*
 * Returns true when the bound value is a non-generic IDictionary holding the converter parameter
 * as a key; anything else yields false.
 */
using System;
using System.Collections;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class DictionaryContainsKeyToBoolConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IDictionary dictionary)
            {
                // A null parameter gives false before Contains is reached.
                return parameter != null && dictionary.Contains(parameter);
            }

            return false;
        }
    }
}
