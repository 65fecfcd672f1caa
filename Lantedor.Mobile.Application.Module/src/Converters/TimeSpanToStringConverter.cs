/*
 * Formats a TimeSpan as a localized duration for one-way bindings. Zero returns the immediately
 * label, and a value that is not a TimeSpan returns an empty string.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Converters;

public sealed class TimeSpanToStringConverter : OneWayValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is TimeSpan timeSpan)
        {
            // A nonzero span shorter than one second passes this check, and every component below
            // is then empty.
            if (timeSpan == TimeSpan.FromSeconds(0))
            {
                return ResourcesProvider.GetString("STE_LABEL_IMMEDIATELY");
            }

            // Each component takes its plural label only when above one, so 2 days uses STR_DAYS
            // and 1 day uses STR_DAY. A zero component becomes an empty string.
            var days = timeSpan.Days == 0 ? string.Empty : $"{timeSpan.Days} {(timeSpan.Days > 1 ? ResourcesProvider.GetString("STR_DAYS") : ResourcesProvider.GetString("STR_DAY"))}";
            var hours = timeSpan.Hours == 0 ? string.Empty : $"{timeSpan.Hours} {(timeSpan.Hours > 1 ? ResourcesProvider.GetString("STR_HOURS") : ResourcesProvider.GetString("STR_HOUR"))}";
            var minutes = timeSpan.Minutes == 0 ? string.Empty : $"{timeSpan.Minutes} {(timeSpan.Minutes > 1 ? ResourcesProvider.GetString("STR_MINUTES") : ResourcesProvider.GetString("STR_MINUTE"))}";
            var seconds = timeSpan.Seconds == 0 ? string.Empty : $"{timeSpan.Seconds} {(timeSpan.Seconds > 1 ? ResourcesProvider.GetString("STE_LABEL_SECONDS") : ResourcesProvider.GetString("STE_LABEL_SECOND"))}";

            // Empty components stay in the join, so 1 day and 5 minutes yields the day text, two
            // spaces, the minute text and a trailing space.
            return string.Join(" ", days, hours, minutes, seconds);
        }

        return string.Empty;
    }
}
