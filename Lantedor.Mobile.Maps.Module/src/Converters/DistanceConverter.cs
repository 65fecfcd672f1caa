/*
 * Formats a Distance as text in metric or imperial units, picking the larger unit once a value
 * reaches 1000 of the smaller one. The unit choice sits in a static flag that each new converter
 * instance sets from the general persistent settings.
 */
using System;
using System.Globalization;
using Lantedor.Client;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Resources;

namespace Lantedor.Mobile.Maps.Converters
{
    public sealed class DistanceConverter : OneWayValueConverter
    {
        /// <summary>
        /// The flag is static and shared: each construction overwrites it for every instance and
        /// every caller of the static Convert.
        /// </summary>
        public static bool IsMetric { get; set; }

        public DistanceConverter()
        {
            var generalPersistentSettings = this.GetService<IGeneralPersistentSettings>();
            IsMetric = generalPersistentSettings.DistanceUnit == DistanceUnits.Kilometers;
        }

        /// <inheritdoc />
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a Distance, null included, yields an empty string.
            if (value is Distance distanceValue)
            {
                return Convert(distanceValue, IsMetric);
            }

            return string.Empty;
        }

        public static string Convert(Distance distance, bool isMetric)
        {
            string output;
            if (isMetric)
            {
                var meters = distance.ToMeters();
                // For example, 1500 m is at or above the threshold and is shown in kilometres with
                // the "U" format and current culture, while 999 m is shown in metres.
                if (meters.Value >= 1000)
                {
                    output = distance.ToKilometers()
                        .ToString("U", ResourcesProvider.CurrentCulture);
                }
                else
                {
                    output = meters.ToString();
                }
            }
            else
            {
                var feet = distance.ToFeet();
                // For example, 5280 ft reaches 1000 and is shown in statute miles, while 800 ft
                // stays in feet.
                if (feet.Value >= 1000)
                {
                    output = distance.ToStatuteMiles()
                        .ToString("U", ResourcesProvider.CurrentCulture);
                }
                else
                {
                    output = feet.ToString();
                }
            }

            return output.Trim();
        }
    }
}
