/*
 * Writes a TimeSpan as localised day, hour, minute and second parts, with special labels for the
 * sentinel MinValue and for zero. It parses back only standard TimeSpan text.
 */
using System;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class TimeSpanToStringConverter : ValueConverter<TimeSpan, string>
    {
        public override string Convert(TimeSpan value)
        {
            TimeSpan timeSpan = value;
            // MinValue stands for "use the default" and shows the default label instead of a
            // duration.
            if (timeSpan == TimeSpan.MinValue)
            {
                return ResourcesProvider.GetString("STE_LABEL_DEFAULT");
            }

            // An exact zero shows the "immediately" label. A span of only milliseconds is not
            // zero, so it goes on to the parts below.
            if (timeSpan == TimeSpan.FromSeconds(0))
            {
                return ResourcesProvider.GetString("STE_LABEL_IMMEDIATELY");
            }

            // Each part is empty when its component is zero, and the plural label is used only
            // when the count is above 1.
            string day = timeSpan.Days == 0
                ? String.Empty
                : timeSpan.Days + " " + (timeSpan.Days > 1 ? ResourcesProvider.GetString("STR_DAYS") : ResourcesProvider.GetString("STR_DAY"));

            string hour = timeSpan.Hours == 0
                ? String.Empty
                : timeSpan.Hours + " " + (timeSpan.Hours > 1 ? ResourcesProvider.GetString("STR_HOURS") : ResourcesProvider.GetString("STR_HOUR"));

            string minute = timeSpan.Minutes == 0
                ? String.Empty
                : timeSpan.Minutes + " " + (timeSpan.Minutes > 1 ? ResourcesProvider.GetString("STR_MINUTES") : ResourcesProvider.GetString("STR_MINUTE"));

            string second = timeSpan.Seconds == 0
                ? String.Empty
                : timeSpan.Seconds + " " + (timeSpan.Seconds > 1 ? ResourcesProvider.GetString("STE_LABEL_SECONDS") : ResourcesProvider.GetString("STE_LABEL_SECOND"));

            // Joining keeps the empty parts, so their separators remain. For example, 1 day, 2
            // hours and 5 seconds gives "1 day 2 hours  5 seconds" with a double space, and 500 ms
            // gives three spaces.
            return String.Join(" ", day, hour, minute, second);
        }

        public override TimeSpan ConvertBack(string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                // Only the standard TimeSpan format, such as "1.02:00:05", parses. The display
                // text from Convert does not, and TimeSpan.Parse throws FormatException on it.
                return TimeSpan.Parse(value);
            }

            return TimeSpan.Zero;
        }
    }
}
