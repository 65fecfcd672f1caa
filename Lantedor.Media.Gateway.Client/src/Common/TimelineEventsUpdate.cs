using System.Collections.Generic;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Timeline events found within a range
    /// </summary>
    public class TimelineEventsUpdate
    {
        /// <summary>
        /// The range covered by the update
        /// </summary>
        public IDateTimeRange Range { get; }

        /// <summary>
        /// The events found in the range
        /// </summary>
        public List<ITimelineEvent> Events { get; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="range">The range covered by the update</param>
        /// <param name="events">The events found in the range</param>
        public TimelineEventsUpdate(IDateTimeRange range, List<ITimelineEvent> events)
        {
            // The list is stored by reference, so later changes the caller makes to it show up
            // here too.
            Range = range;
            Events = events;
        }
    }
}
