using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Helper time range class which can be serialized to json
    /// </summary>
    public class SerializableDateTimeSpan
    {
        /// <summary>
        /// Start time in UTC.
        /// A valid time range must have have a start time before the end time.
        /// </summary>
        public DateTime Start { get; set; }

        /// <summary>
        /// End time in UTC.
        /// A valid time range must have have an end time after the start time.
        /// </summary>
        public DateTime End { get; set; }

        /// <summary>
        /// Validate that the DateTimeRange is valid Start date should be before or equal to the end date for a valid range
        /// </summary>
        /// <returns>True if the range is valid.</returns>
        public bool Validate()
        {
            // Equal start and end pass, so a zero-length range is valid; an inverted range throws
            // instead of returning false, so callers never see a false result.
            if (Start > End)
                throw new ArgumentException("start time must be before the end time");
            return true;
        }

        /// <summary>
        /// Checks if the given value in within the range of DateTime covered by this instance
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <returns>returns true if the given DateTime object is within the range</returns>
        public bool ContainsTime(DateTime value)
        {
            // Containment is delegated to DateTimeRange, so edge inclusion follows that class's
            // rules rather than anything decided here.
            DateTimeRange dateTimeRange = new DateTimeRange(Start, End);
            return dateTimeRange.ContainsTime(value);
        }

        /// <summary>
        /// Allows to sanitize the given date time to make sure the listener can properly decode the time to the local tiem zone.
        /// </summary>
        public void SanitizeUtcTime()
        {

        }
    }
}
