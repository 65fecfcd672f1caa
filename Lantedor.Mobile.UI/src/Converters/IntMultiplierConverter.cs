/*
 * Multiplies a count by the converter parameter plus an offset, then clamps the result between
 * MinimumValue and MaximumValue.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class IntMultiplierConverter : OneWayValueConverter
    {
        /// <summary>
        /// This field will be compared against. 
        /// </summary>
        public double MinimumValue { get; set; } = 0;

        public double MaximumValue { get; set; } = double.MaxValue;

        public double AddToValueToMultiply { get; set; } = 0;
              
        public override object Convert(object count, Type targetType, object parameter, CultureInfo culture)
        {
            // A minimum not below the maximum returns MaximumValue before any input is read.
            if (MinimumValue >= MaximumValue)
            {
                return MaximumValue;
            }

            // Both inputs are parsed from their ToString text as uint, so negatives, decimals or
            // null fall back to MinimumValue. Example: count 3, parameter 4 and offset 0.5 give
            // 13.5 before clamping.
            if ((uint.TryParse(count?.ToString(), out uint parsedCount)) &&
                (uint.TryParse(parameter?.ToString(), out uint multiplier)))
            {
                double result = parsedCount * (multiplier + AddToValueToMultiply);

                result = Math.Max(MinimumValue, result);
                result = Math.Min(MaximumValue, result);

                return result;
            }

            return MinimumValue;
        }
    }
}
