/*
 * Converts a TimeRange choice to its localised label and back. Both directions build the labels
 * from the same resource keys and numbers, so a label produced by Convert maps back to its own
 * value.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;
using Lantedor.Workspace.Data;
using System;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class TimeRangeToStringConverter : ValueConverter<TimeRange, string>
    {
        /// <summary>
        /// The hour and day counts are inserted into shared templates by String.Format. For
        /// example, Last7Days and Last30Days both use the days template, with 7 and 30.
        /// </summary>
        public override string Convert(TimeRange value)
        {
            switch (value)
            {
                case TimeRange.LastHour:
                    return ResourcesProvider.GetString("STE_VALUE_PAST_HOUR");
                case TimeRange.Last24Hours:
                    // The same template with 24 or 48 separates the two hour ranges, so
                    // ConvertBack must rebuild both strings to tell them apart.
                    return String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_HOURS"), 24);
                case TimeRange.Last48Hours:
                    return String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_HOURS"), 48);
                case TimeRange.Last7Days:
                    return String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_DAYS"), 7);
                case TimeRange.Last14Days:
                    return String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_DAYS"), 14);
                case TimeRange.Last30Days:
                    return String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_DAYS"), 30);
                case TimeRange.Custom:
                    return ResourcesProvider.GetString("STR_CUSTOM");
                default:
                    // An unlisted enum value gives an empty label, and ConvertBack turns that
                    // empty label into Last24Hours.
                    return String.Empty;
            }
        }

        /// <summary>
        /// Each candidate label is rebuilt and compared exactly, in this order, so the first label
        /// that matches decides the result.
        /// </summary>
        public override TimeRange ConvertBack(string value)
        {
            // Null or empty input skips every comparison and takes the fallback below.
            if (!String.IsNullOrEmpty(value))
            {
                if (value == ResourcesProvider.GetString("STE_VALUE_PAST_HOUR"))
                {
                    return TimeRange.LastHour;
                }

                // The comparison is an exact ordinal string match, so the label must be produced
                // with the same current culture and resources as Convert used.
                if (value == String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_HOURS"), 24))
                {
                    return TimeRange.Last24Hours;
                }

                if (value == String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_HOURS"), 48))
                {
                    return TimeRange.Last48Hours;
                }

                if (value == String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_DAYS"), 7))
                {
                    return TimeRange.Last7Days;
                }

                if (value == String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_DAYS"), 14))
                {
                    return TimeRange.Last14Days;
                }

                if (value == String.Format(ResourcesProvider.GetString("STE_VALUE_PAST_X_DAYS"), 30))
                {
                    return TimeRange.Last30Days;
                }

                // The custom label is the last check, after all fixed ranges.
                if (value == ResourcesProvider.GetString("STR_CUSTOM"))
                {
                    return TimeRange.Custom;
                }
            }

            // Unrecognised text also lands here, so any label that matches no range reads back as
            // Last24Hours.
            return TimeRange.Last24Hours;
        }
    }
}
