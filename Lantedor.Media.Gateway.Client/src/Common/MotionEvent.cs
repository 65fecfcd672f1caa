using System;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Represents a motion timeline event.
    /// </summary>
    public class MotionEvent : TimelineEvent, IMotionEvent
    {
        /// <summary>
        /// Motion value.
        /// </summary>
        public int Value { get; }

        /// <summary>
        /// Initializes a new instance of a motion timeline event.
        /// </summary>
        /// <param name="eventTime">The timestamp of the event.</param>
        /// <param name="value">The motion value.</param>
        public MotionEvent(DateTime eventTime, int value)
            : base(new DateTimeRange(eventTime, eventTime), SignalREvent.TimelineEventKind.Motion)
        {
            // The range starts and ends at the same instant, so a motion event is a point in time.
            Value = value;
        }

        /// <inheritdoc/>
        public bool Equals(IMotionEvent other)
        {
            // The base compares the timeline data; the motion value must match as well.
            return base.Equals(other) && Value == other?.Value;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Non-motion objects fall back to base equality, so a plain event with the same range
            // can still compare equal.
            return obj is IMotionEvent eventObj ? Equals(eventObj) : base.Equals(obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Base hash is combined with the value so that equal events keep equal hashes.
            return base.GetHashCode() ^ Value.GetHashCode();
        }
    }
}
