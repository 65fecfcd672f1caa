/*
 * Maps DistanceUnits to the localized imperial or metric label and back, reading the same two
 * resource keys in both directions so the round trip holds.
 */
using System;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Converters
{
    /// <summary>
    /// Value Converter to transform distance unit to string
    /// </summary>
    public sealed class DistanceUnitsToStringConverter: ValueConverter<DistanceUnits, string>
    {
        /// <inheritdoc />
        public override string Convert(DistanceUnits value)
        {
            switch (value)
            {
                case DistanceUnits.Miles:
                {
                    return Resources.ResourcesProvider.GetString("STR_IMPERIAL");
                }

                case DistanceUnits.Kilometers:
                {
                    return Resources.ResourcesProvider.GetString("STR_METRIC");
                }
            }

            // Any enum value other than Miles or Kilometers yields an empty string, which
            // ConvertBack turns into Miles.
            return string.Empty;
        }

        /// <inheritdoc />
        public override DistanceUnits ConvertBack(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (value == Resources.ResourcesProvider.GetString("STR_IMPERIAL"))
                {
                        return DistanceUnits.Miles;
                }

                if (value ==Resources.ResourcesProvider.GetString("STR_METRIC"))
                {
                    return DistanceUnits.Kilometers;
                }
            }

            // Null, empty or text matching neither label, compared case-sensitively, defaults to
            // Miles instead of failing.
            return DistanceUnits.Miles;
        }
    }
}
