using System;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Defines a range of date times
    /// </summary>
    public partial interface IDateTimeRange
    {
        /// <summary>
        /// Duration between the two boundaries of the range.
        /// </summary>
        TimeSpan SpanBetweenBoundaries { get; }

        /// <summary>
        /// Checks if the given value in within the range covered by this instance
        /// </summary>
        /// <param name="value">The given date time in UTC.</param>
        /// <returns>returns true if the given DateTime object is within the range</returns>
        bool ContainsTime(DateTime value);

        /// <summary>
        /// Checks if the given range is within this instance range. Edge times are included.
        /// </summary>
        /// <param name="other">The given date time in UTC.</param>
        /// <returns>returns true if target range is within this instance range.</returns>
        bool ContainsRange(IDateTimeRange other);

        /// <summary>
        /// Checks if the this instance contains any time from the given range.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>returns true if this instance range contains any time from the given range.</returns>
        bool ContainsPartialRange(IDateTimeRange other);

        /// <summary>
        /// Serializing a DateTime value as serialized on the server side requires to read Kind field as null instead of Utc.
        /// </summary>
        void SanitizeUtcTime();
        
        /// <summary>
        /// Validate that the DateTimeRange is valid Start date should be before or equal to the end date for a valid range
        /// </summary>
        /// <returns>True if the range is valid.</returns>
        bool Validate();
    }
}
