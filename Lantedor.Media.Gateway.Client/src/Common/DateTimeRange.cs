using System;
using System.Collections.Generic;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Implementation of an interface to <see cref="IDateTimeRange"/>.
    /// <br />
    /// Represents a class capable of dealing with a time span contained between two dates.
    /// </summary>
    public class DateTimeRange : IDateTimeRange, IComparable<IDateTimeRange>, IEquatable<DateTimeRange>
    {
        /// <summary>
        /// A <see cref="Comparison{T}"/> to <see cref="IDateTimeRange"/> instance.
        /// </summary>
        public static Comparison<IDateTimeRange> DateTimeRangeComparison = delegate (IDateTimeRange first, IDateTimeRange second)
        {
            // Orders by end time, unlike CompareTo, which orders by start time.
            return first.EndTime.CompareTo(second.EndTime);
        };

        /// <summary>
        /// Local variable for time span between <see cref="StartTime"/> and <see cref="EndTime"/>.
        /// </summary>
        private TimeSpan m_calculatedSpanSpan;

        /// <summary>
        /// Local variable for <see cref="EndTime"/>.
        /// </summary>
        protected DateTime m_endTime;

        /// <summary>
        /// Local variable for <see cref="StartTime"/>.
        /// </summary>
        protected DateTime m_startTime;

        /// <summary>
        /// Allows to verify if a specified <see cref="DateTime"/> is contained within the bounds of this object.
        /// </summary>
        /// <param name="dateTime">Date time to check.</param>
        /// <returns>True if <see cref="StartTime"/> is inferior or equal to <paramref name="dateTime"/>, and if <see cref="EndTime"/> is
        /// superior or equal to <paramref name="dateTime"/>.</returns>
        public bool ContainsTime(DateTime dateTime)
        {
            // Both bounds are inclusive.
            return StartTime <= dateTime && EndTime >= dateTime;
        }

        /// <summary>
        /// Allows to verify if a specified <see cref="IDateTimeRange"/> is totally contained between the bounds of this object.
        /// </summary>
        /// <param name="range">Range to check.</param>
        /// <returns>True if <see cref="StartTime"/> is inferior or equal to <paramref name="range"/>'s <see cref="StartTime"/>, and 
        /// if <see cref="EndTime"/> is superior or equal to <paramref name="range"/>'s <see cref="EndTime"/>.</returns>
        public bool ContainsRange(IDateTimeRange range)
        {
            return StartTime <= range.StartTime && EndTime >= range.EndTime;
        }

        /// <summary>
        /// Checks if this range shares at least one time with <paramref name="range"/>. Edge times are included.
        /// </summary>
        public bool ContainsPartialRange(IDateTimeRange range)
        {
            return StartTime <= range.EndTime && EndTime >= range.StartTime;
        }

        /// <summary>
        /// Clears the Kind of both bounds, as the server writes them; the values stay UTC.
        /// </summary>
        public void SanitizeUtcTime()
        {
            m_startTime = DateTime.SpecifyKind(m_startTime, DateTimeKind.Unspecified);
            m_endTime = DateTime.SpecifyKind(m_endTime, DateTimeKind.Unspecified);
        }

        /// <summary>
        /// A range is valid when its start is before or equal to its end.
        /// </summary>
        public bool Validate()
        {
            return StartTime <= EndTime;
        }

        /// <summary>
        /// Allows for a more detailed string representation of this range.
        /// </summary>
        /// <param name="detailed">Flag that ouputs a more detailed output. "Time -> Time" instead of "span approximation".</param>
        /// <param name="toLocalTime">Flag to convert date time from UTC to local before writing the string.</param>
        public string ToString(bool detailed, bool toLocalTime = false)
        {
            // Without detail, the output is the same as ToString().
            if (detailed == false)
            {
                return ToString();
            }
            else
            {
                if (toLocalTime == false)
                {
                    return StartTime.ToString() + " -> " + EndTime.ToString();
                }
                else
                {
                    // Assumes the stored times are UTC; ToLocalTime shifts values of Unspecified
                    // kind as if they were UTC.
                    return StartTime.ToLocalTime().ToString() + " -> " + EndTime.ToLocalTime().ToString();
                }

            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DateTime"/> instance that represents 
        /// the upper bound of a <see cref="IDateTimeRange"/>.
        /// </summary>
        public DateTime EndTime
        {
            get { return m_endTime; }
            set
            {
                // Setting an end before the start swaps them, so the old start becomes the end;
                // the range never inverts.
                if (value < m_startTime)
                {
                    m_endTime = m_startTime;
                    m_startTime = value;
                }
                else
                {
                    m_endTime = value;
                }
            }
        }

        /// <summary>
        /// Gets the actual time between the <see cref="StartTime"/> and
        /// <see cref="EndTime"/>.
        /// <para>
        /// It doesn't refer to the amount of video between those <see cref="DateTime"/>s.
        /// This is merely the span used to position the timeline.
        /// </para>
        /// </summary>
        public TimeSpan SpanBetweenBoundaries
        {
            get
            {
                // Recomputed on each read, so it always follows the current bounds.
                CalculateTimeBetweenDates();
                return m_calculatedSpanSpan;
            }
        }

        /// <summary>
        /// Gets a flag of the current range is made of valid dates
        /// </summary>
        public bool ContainsOnlyRealTimes
        {
            get
            {
                // MinValue and MaxValue act as open-end markers, so a range using them is not made
                // of real times.
                return
                    m_startTime != DateTime.MinValue &&
                    m_startTime != DateTime.MaxValue &&
                    m_endTime != DateTime.MinValue &&
                    m_endTime != DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DateTime"/> instance that represents 
        /// the lower bound of a <see cref="IDateTimeRange"/>.
        /// </summary>
        public DateTime StartTime
        {
            get { return m_startTime; }
            set
            {
                // While the end is still MinValue, as after the default constructor, any start is
                // accepted so an open range can be built start-first. Otherwise a later start
                // swaps with the end.
                if (value > m_endTime && m_endTime != DateTime.MinValue) // Allows for creating an open ended range
                {
                    m_startTime = m_endTime;
                    m_endTime = value;
                }
                else
                {
                    m_startTime = value;
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// <br />
        /// Sets <see cref="StartTime"/> and <see cref="EndTime"/> to <see cref="DateTime.MinValue"/>.
        /// </summary>
        public DateTimeRange()
        {
            m_startTime = DateTime.MinValue;
            m_endTime = DateTime.MinValue;
        }

        /// <summary>
        /// Copy constructor. 
        /// <br />
        /// Create a new <see cref="DateTimeRange"/> that contains the exact same dates as the one provided.
        /// </summary>
        public DateTimeRange(IDateTimeRange range)
        {
            // Goes through the setters on a range whose fields are both MinValue; since the end is
            // still MinValue, the start is stored as is, then the end setter orders the pair.
            StartTime = range.StartTime;
            EndTime = range.EndTime;
        }

        /// <summary>
        /// Constructor that initializes <see cref="StartTime"/> and <see cref="EndTime"/>.
        /// </summary>
        public DateTimeRange(DateTime begin, DateTime end)
        {
            // A reversed pair is swapped, so StartTime <= EndTime always holds after construction.
            if (begin > end) // Checks for wrongly ordered range and corrects it.
            {
                DateTime swap = begin;
                begin = end;
                end = swap;
            }

            m_startTime = begin;
            m_endTime = end;
        }

        /// <summary>
        /// Implementation for <c>IComparable</c>.
        /// </summary>
        /// <param name="other">Other <see cref="IDateTimeRange"/> to compare to.</param>
        public int CompareTo(IDateTimeRange other)
        {
            // Orders by start time only; ranges with the same start compare equal even if their
            // ends differ.
            return StartTime.CompareTo(other.StartTime);
        }

        /// <summary>
        /// Implementation for <see cref="IEquatable{T}"/>.
        /// </summary>
        public bool Equals(DateTimeRange other)
        {
            if (other == null)
            {
                return false;
            }
            return Equals((IDateTimeRange)other);
        }

        /// <summary>
        /// Implementation for <see cref="IEquatable{T}"/>.
        /// </summary>
        public bool Equals(IDateTimeRange other)
        {
            if (other == null)
            {
                return false;
            }
            // Compares exact times, including ticks, across any IDateTimeRange implementation.
            return m_startTime == other.StartTime && m_endTime == other.EndTime;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is IDateTimeRange range)
            {
                return Equals(range);
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // XOR of both bounds; a zero-length range hashes to 0.
            return StartTime.GetHashCode() ^ EndTime.GetHashCode();
        }

        /// <summary>
        /// Computes the intersection of two <see cref="DateTimeRange"/>s.
        /// </summary>
        /// <remarks>
        /// Only partially intersecting ranges are handled by this function.
        /// </remarks>
        /// <example>
        /// <code>
        /// [t1                           t2]
        ///            [range.StartTime   range.EndTime]
        /// return    t1-------------------t2
        ///
        /// [t1        t2]
        ///    [range.StartTime    range.EndTime]
        /// return     [------------]
        ///
        /// [t1        t2]
        ///       [range.StartTime      range.EndTime]
        /// return        [-----------]
        ///
        /// [t1        t2]           [range.StartTime   range.EndTime]
        /// return      null
        /// </code>
        /// </example>
        /// <param name="range">The range to compute the intersection with.</param>
        /// <returns>Returns the intersection range.</returns>
        public DateTimeRange Intersection(DateTimeRange range)
        {
            // Touching ranges, where one ends exactly where the other starts, still intersect in a
            // zero-length range.
            if (range.StartTime > EndTime || range.EndTime < StartTime) // Fringe condition
                return null;
            return new DateTimeRange(range.StartTime < StartTime ? StartTime : range.StartTime,
                range.EndTime > EndTime ? EndTime : range.EndTime);
        }

        /// <summary>
        /// Returns the span covering both ranges if they overlap or touch, and null if there is a
        /// gap between them.
        /// </summary>
        public DateTimeRange Merge(DateTimeRange range)
        {
            if (range.StartTime > EndTime || range.EndTime < StartTime) // Fringe condition
                return null;
            return new DateTimeRange(range.StartTime > StartTime ? StartTime : range.StartTime,
                range.EndTime < EndTime ? EndTime : range.EndTime);
        }

        /// <summary>
        /// Substracts two <see cref="DateTimeRange"/>s.
        /// </summary>
        /// <example>
        /// <code>
        /// [t1                           t2]
        ///            [range.StartTime   range.EndTime]
        /// return    [t1               t2]
        ///
        /// [t1       t2]
        ///    range.StartTime   range.EndTime]
        /// return    [t1-------t2]
        ///
        /// [t1       t2]
        ///        [range.StartTime   range.EndTime]
        /// return [t1--t2]
        ///
        /// [t1       t2]       [range.StartTime   range.EndTime]
        /// return   [t1-------t2]
        ///
        /// [t1              t2]      [range.StartTime    range.EndTime]
        /// return  [t1-----t2][range.EndTime        t2--------t2]
        /// </code>
        /// </example>
        /// <param name="range">The range to compute the substraction with.</param>
        /// <returns>Returns a list of substracted ranges.</returns>
        public List<DateTimeRange> Substract(DateTimeRange range)
        {
            // A disjoint range leaves this instance itself in the list, not a copy.
            if (range.StartTime > EndTime || range.EndTime < StartTime) // Fringe condition
                return new List<DateTimeRange>() { this };
            else if (range.StartTime > StartTime && range.EndTime < EndTime)
                return new List<DateTimeRange>()
                {
                    new DateTimeRange(StartTime, range.StartTime),
                    new DateTimeRange(range.EndTime, EndTime)
                };
            else if (range.StartTime <= StartTime && range.EndTime >= EndTime)
                return new List<DateTimeRange>();
            else if (StartTime < range.StartTime)
                return new List<DateTimeRange>()
                {
                    new DateTimeRange(StartTime, range.StartTime)
                };
            else
                return new List<DateTimeRange>()
                {
                    new DateTimeRange(range.EndTime, EndTime)
                };
        }

        /// <summary>
        /// Return the two values of the current rang separated by the text '-> '.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return StartTime.ToString() + " -> " + EndTime.ToString();
        }

        /// <summary>
        /// Implementation for <see cref="IDateTimeRange"/>.
        /// <para>
        /// If we have a null range as input (newRange), there will be no union required and we should just return ourselves.
        /// Otherwise, compute the starttime by comparing our starttime and the input time. Use the lowest value. Do the same for endtime.
        /// Return a range computed from those two values.
        /// Simple right?
        /// </para>
        /// </summary>
        public IDateTimeRange Union(IDateTimeRange newRange)
        {
            // Returns this instance, not a copy, when there is nothing to join. Unlike Merge, a
            // gap between the ranges is covered too.
            if (newRange == null)
                return this;
            else
            {
                DateTime min = StartTime, max = EndTime;
                if (StartTime > newRange.StartTime)
                    min = newRange.StartTime;
                if (EndTime < newRange.EndTime)
                    max = newRange.EndTime;
                return new DateTimeRange(min, max);
            }
        }

        /// <summary>
        /// Method to calculate the difference in time between <see cref="EndTime"/> and <see cref="StartTime"/>.
        /// </summary>
        private void CalculateTimeBetweenDates()
        {
            m_calculatedSpanSpan = EndTime - StartTime;
        }
    }
}
