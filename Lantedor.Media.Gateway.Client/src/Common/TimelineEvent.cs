using System;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Base class of the events found in a recording span
    /// </summary>
    public abstract class TimelineEvent : ITimelineEvent
    {
        /// <summary>
        /// The kind of this event
        /// </summary>
        public SignalREvent.TimelineEventKind TimelineEventKind { get; private set; }

        /// <summary>
        /// Timestamp in UTC where the event starts
        /// </summary>
        public DateTime EventTime => Range.StartTime;

        /// <summary>
        /// Duration covered by the event
        /// </summary>
        public TimeSpan Duration => Range.SpanBetweenBoundaries;

        /// <summary>
        /// Span of time covered by the event
        /// </summary>
        public IDateTimeRange Range { get; protected set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="range">Span of time covered by the event</param>
        /// <param name="kind">The kind of this event</param>
        protected TimelineEvent(IDateTimeRange range, SignalREvent.TimelineEventKind kind)
        {
            Range = range;
            TimelineEventKind = kind;
        }

        /// <summary>
        /// Two events are equal when they cover the same range
        /// </summary>
        protected bool Equals(ITimelineEvent other)
        {
            // Takes ITimelineEvent so that events of any implementation can be compared by range.
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Equality depends only on the range, so a bookmark and a motion event covering the
            // same range compare equal, and so do events of different kinds.
            return Equals(Range, other.Range);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as ITimelineEvent);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the range alone, matching Equals; a null range gives 0.
            return Range != null ? Range.GetHashCode() : 0;
        }
    }
}
