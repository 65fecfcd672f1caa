/*
 * Holds the common time range, details and ordering for timeline event models built from gateway
 * timeline events. Subclasses supply the display priority and may override the color and equality.
 * Instances sort by start time and then end time, and compare equal by start, duration and
 * details.
 */
using System;
using Lantedor.Mobile.Video.Data;
using Microsoft.Maui.Graphics;
using OgcColor = Microsoft.Maui.Graphics.Color;
using MediaTimelineEvent = Lantedor.Media.Gateway.Client.Interfaces.ITimelineEvent;

namespace Lantedor.Mobile.Video.Data.TimelineEvents
{
    public abstract class TimelineEventModelBase : ITimelineEventModel
    {
        #region Public Properties

        public abstract int DisplayPriority { get; }

        public virtual OgcColor Color => Microsoft.Maui.Graphics.Colors.White;

        public string? Details { get; protected set; }

        public TimeSpan Duration { get; }

        public DateTime EndTime { get; protected set; }

        public DateTime EventTime { get; }

        public DateTime StartTime { get; protected set; }

        #endregion

        #region Constructor

        protected TimelineEventModelBase(MediaTimelineEvent timelineEvent)
        {
            var dateTimeRange = timelineEvent.Range;
            StartTime = dateTimeRange.StartTime;
            Duration = dateTimeRange.SpanBetweenBoundaries;

            // A zero span falls back to the range's own EndTime; otherwise the end is recomputed
            // as StartTime plus Duration. For example, a start of 10:00:00 with a 30 second span
            // gives 10:00:30.
            EndTime = Duration == default
                ? dateTimeRange.EndTime
                : StartTime + Duration;

            EventTime = timelineEvent.EventTime;
        }

        protected TimelineEventModelBase(DateTime startTime, TimeSpan duration)
        {
            StartTime = startTime;
            Duration = duration;
            EndTime = StartTime + Duration;
        }

        #endregion

        #region IComparable

        /// <summary>
        /// Orders by StartTime and breaks ties on EndTime; a null other sorts before this instance.
        /// For example, two events that start at 10:00 and end at 10:01 and 10:02 sort in that
        /// order.
        /// </summary>
        public int CompareTo(ITimelineEventModel otherTimelineEvent)
        {
            if (otherTimelineEvent == null)
            {
                return 1;
            }

            var startTimeComparison = StartTime.CompareTo(otherTimelineEvent.StartTime);

            if (startTimeComparison != 0)
            {
                return startTimeComparison;
            }

            return EndTime.CompareTo(otherTimelineEvent.EndTime);
        }

        #endregion

        #region IEquatable

        public virtual bool Equals(ITimelineEventModel otherModel)
        {
            if (otherModel == null)
            {
                return false;
            }

            if (!StartTime.Equals(otherModel.StartTime))
            {
                return false;
            }

            if (!Duration.Equals(otherModel.Duration))
            {
                return false;
            }

            // Two null Details count as equal, while a null on only one side or differing text
            // makes the models unequal.
            if (Details == null && otherModel.Details != null) return false;
            else if (Details != null && (otherModel.Details == null || Details != otherModel.Details)) return false;

            return true;
        }

        /// <summary>
        /// Hashes only the fields the base equality uses. Subclasses that add conditions to
        /// equality, such as the motion Value, stay consistent with this hash without overriding
        /// it.
        /// </summary>
        public override int GetHashCode()
        {
            var res = StartTime.GetHashCode();
            res ^= Duration.GetHashCode();
            res ^= (Details == null ? 0 : Details.GetHashCode());

            return res;
        }

        #endregion
    }
}
