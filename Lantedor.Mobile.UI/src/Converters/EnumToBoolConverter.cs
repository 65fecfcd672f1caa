/*
 * Compares a bound enum value with an enum parameter, either by equality or as a flag test, and
 * can invert the result.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class EnumToBoolConverter : OneWayValueConverter
    {
        public bool IsInverted { get; set; }

        public bool IsFlag { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var boolValue = false;

            if (value is Enum enumValue && parameter is Enum targetEnum)
            {
                // With IsFlag, value Read|Write and parameter Write gives true; without it, the
                // same pair gives false.
                boolValue = IsFlag ? enumValue.HasFlag(targetEnum) : enumValue.Equals(targetEnum);
            }

            // Inversion applies even when the inputs are not both enums, so such input yields true
            // when IsInverted is set.
            if(IsInverted)
            {
                boolValue = !boolValue;
            }

            return boolValue;
        }
    }
}
