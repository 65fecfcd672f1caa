/*
 * Formats the distance between a DateTime and the current UTC time as localized text in the
 * largest nonzero unit: days, hours, minutes or seconds. Past times use the "ago" strings and
 * future times use the "plus" strings. Each instance remembers the last delta it used, so
 * consecutive calls on one instance share that state.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Video.Converters
{
    public class RelativeTimeConverter : OneWayValueConverter
    {
        /// <summary>
        /// Starts at zero and holds the last delta that was actually shown, for the drift check
        /// below.
        /// </summary>
        private TimeSpan m_previousDelta;

        /// <summary>
        /// Converts the specified DateTime to a relative string time from now.
        /// </summary>
        public string Convert(DateTime currentTime)
            => (string)Convert(currentTime, null, null, null);

        /// <inheritdoc />
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            if (value is DateTime currentTime)
            {
                // MinValue is treated as having no time and gives empty text.
                if (currentTime.Equals(DateTime.MinValue))
                    return string.Empty;

                // The delta is taken against UtcNow, so a positive delta means the time lies in
                // the past.
                TimeSpan deltaTime = DateTime.UtcNow - currentTime;
                //Allow a 500 milliseconds drift to avoid timespan mis-matches and text flickering between seconds passing to the next second
                //e.g. "1s/2s, 2s/3s, 3s/5s"
                if (Math.Abs(deltaTime.Subtract(m_previousDelta).TotalMilliseconds) < 500)
                {
                    // For example, with a previous delta of 2.3 s and a new one of 2.7 s, the text
                    // keeps using 2.3 s.
                    deltaTime = m_previousDelta;
                }
                else
                {
                    m_previousDelta = deltaTime;
                }

                // These are TimeSpan components, so 26 hours gives Days 1 and the singular day
                // text.
                if (deltaTime.Days > 0)
                {
                    return string.Format(deltaTime.Days == 1 ? ResourcesProvider.GetString("STR_DAY_AGO") : ResourcesProvider.GetString("STR_DAYS_AGO"), deltaTime.Days);
                }
                // Future times give negative components, which are shown as their absolute value
                // with the plus strings.
                if (deltaTime.Days < 0)
                    return string.Format(deltaTime.Days == -1 ? ResourcesProvider.GetString("STR_PLUS_DAY") : ResourcesProvider.GetString("STR_PLUS_DAYS"), Math.Abs(deltaTime.Days));

                if (deltaTime.Hours > 0)
                    return string.Format(deltaTime.Hours == 1 ? ResourcesProvider.GetString("STR_HOUR_AGO") : ResourcesProvider.GetString("STR_HOURS_AGO"), deltaTime.Hours);
                if (deltaTime.Hours < 0)
                    return string.Format(deltaTime.Hours == -1 ? ResourcesProvider.GetString("STR_PLUS_HOUR") : ResourcesProvider.GetString("STR_PLUS_HOURS"), Math.Abs(deltaTime.Hours));

                // Unlike days and hours, minutes and seconds use a single format string with no
                // singular form.
                if (deltaTime.Minutes > 0)
                    return string.Format(ResourcesProvider.GetString("STR_MINUTES_AGO"), deltaTime.Minutes);
                if (deltaTime.Minutes < 0)
                    return string.Format(ResourcesProvider.GetString("STR_PLUS_MINUTES"), Math.Abs(deltaTime.Minutes));

                if (deltaTime.Seconds > 0)
                    return string.Format(ResourcesProvider.GetString("STR_SECONDS_AGO"), deltaTime.Seconds);
                if (deltaTime.Seconds < 0)
                    return string.Format(ResourcesProvider.GetString("STR_PLUS_SECONDS"), Math.Abs(deltaTime.Seconds));
            }

            // A delta under one second has all components at zero and also ends here with empty
            // text.
            return string.Empty;
        }
    }
}
