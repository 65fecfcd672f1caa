using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Class that manages a list of timeline events. It supports in-place update when adding new events.
    /// </summary>
    public class EventFest
    {
        /// <summary>
        /// Gets the number of timeline events.
        /// </summary>
        public int CurrentEventCount => m_events.Count;

        /// <summary>
        /// Clears all timeline events
        /// </summary>
        public void Clear()
        {
            m_events.Clear();
        }

        /// <summary>
        /// Gets all timeline events.
        /// </summary>
        public List<ITimelineEvent> Events => m_events;

        private readonly List<ITimelineEvent> m_events = new List<ITimelineEvent>();

        /// <summary>
        /// The covered timeline.
        /// </summary>
        private IDateTimeRange m_timeline = null;

        /// <summary>
        /// Adds new events from a timeline content event update.
        /// </summary>
        /// <param name="update"></param>
        /// <returns></returns>
        public TimelineEventsUpdate Add(SignalREvent.TimelineContentUpdate update)
        {
            // Events are handled in update order, and each one sees the events added before it, so
            // duplicates in one batch are merged.
            foreach (var evt in update.Events)
            {
                var timelineEvent = TransformEvent(evt);

                // Check if there is an existing event at the same time that can be updated
                var existingEvent = m_events.FirstOrDefault(x => x.TimelineEventKind == evt.Kind && x.EventTime == evt.EventTime);
                if (existingEvent is SequenceEvent sequenceEvent)
                {
                    // Add to existing range
                    sequenceEvent.Merge((SequenceEvent)timelineEvent);
                }
                else
                {
                    // Queue a new event
                    m_events.Add(timelineEvent);
                }
            }

            var updatedCoveredTimeline = new DateTimeRange(update.Coverage.Start, update.Coverage.End);
            // The covered span only grows: the first update sets it, later ones join it by union,
            // gaps included.
            m_timeline = m_timeline?.Union(updatedCoveredTimeline) ?? updatedCoveredTimeline;

            // Returns a snapshot copy of the list, so later Add or Clear calls do not change it.
            return new TimelineEventsUpdate(m_timeline, m_events.ToList());
        }

        private ITimelineEvent TransformEvent(SignalREvent.TimelineEvent timelineEvent)
        {
            switch (timelineEvent.Kind)
            {
                case SignalREvent.TimelineEventKind.RecordingSequence:
                    // A recording sequence needs a duration in seconds; without one the whole
                    // update fails part way, and events already applied stay.
                    if (timelineEvent.Duration == null)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                    return new SequenceEvent(new DateTimeRange(timelineEvent.EventTime, timelineEvent.EventTime.AddSeconds(timelineEvent.Duration.Value)));
                case SignalREvent.TimelineEventKind.Bookmark:
                    return new BookmarkEvent(timelineEvent.EventTime, timelineEvent.Details);
                case SignalREvent.TimelineEventKind.Motion:
                    // The value is cast to int, so a fractional value is truncated.
                    return new MotionEvent(timelineEvent.EventTime, (int)timelineEvent.Value);
                default:
                    // Unknown kinds throw, which stops the remaining events in the update.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
