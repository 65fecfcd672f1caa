/*
 * Checks whether the bound value's exact runtime type equals the Type passed as parameter,
 * optionally inverted.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class IsOfTypeConverter : OneWayValueConverter
    {
        public bool IsInverted { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isOfType = false;

            if (value != null)
            {
                // Only an exact match counts, so a derived type does not match its base; a null
                // value stays false before inversion.
                isOfType = value.GetType() == parameter;
            }

            return IsInverted ? !isOfType : isOfType;
        }
    }
}
