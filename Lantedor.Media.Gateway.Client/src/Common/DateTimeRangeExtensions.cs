using System;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Comparisons between date time ranges.
    /// </summary>
    public static class DateTimeRangeExtensions
    {
        /// <summary>
        /// True when both bounds of the two ranges are at most <paramref name="tolerance"/> apart.
        /// </summary>
        public static bool IsSimilar(this IDateTimeRange range, IDateTimeRange other, TimeSpan tolerance)
        {
            return other != null
                   && (range.StartTime - other.StartTime).Duration() <= tolerance
                   && (range.EndTime - other.EndTime).Duration() <= tolerance;
        }
    }
}
