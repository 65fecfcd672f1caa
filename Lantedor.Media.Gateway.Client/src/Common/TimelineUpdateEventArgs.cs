using System;
using System.Collections.Generic;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Triggered when the timeline content was updated
    /// </summary>
    public class TimelineUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// The range covered by the update
        /// </summary>
        public IDateTimeRange Range { get; }

        /// <summary>
        /// All the events of the update
        /// </summary>
        public List<ITimelineEvent> Events { get; }

        /// <summary>
        /// The recording sequences of the update
        /// </summary>
        public List<ISequenceEvent> Sequences { get; }

        /// <summary>
        /// The bookmarks of the update
        /// </summary>
        public List<IBookmarkEvent> Bookmarks { get; }

        /// <summary>
        /// The motion events of the update
        /// </summary>
        public List<IMotionEvent> Motions { get; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="range">The range covered by the update</param>
        /// <param name="events">The events of the update</param>
        public TimelineUpdateEventArgs(IDateTimeRange range, List<ITimelineEvent> events)
        {
            Range = range;
            Events = events;
            Sequences = new List<ISequenceEvent>();
            Bookmarks = new List<IBookmarkEvent>();
            Motions = new List<IMotionEvent>();
            // Each event is sorted by the interface it implements, but the cast uses the concrete
            // class. An object that implements an interface under another class is added as null,
            // and an event that implements several interfaces ends up in several lists.
            foreach (var timelineEvent in events)
            {
                if (timelineEvent is ISequenceEvent)
                    Sequences.Add(timelineEvent as SequenceEvent);
                if (timelineEvent is IBookmarkEvent)
                    Bookmarks.Add(timelineEvent as BookmarkEvent);
                if (timelineEvent is IMotionEvent)
                    Motions.Add(timelineEvent as MotionEvent);
            }
        }
    }
}
