using System;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Defines a time range of sequences within a recording span.
    /// </summary>
    public partial interface ISequenceEvent : ITimelineEvent
    {
        
    }

    /// <summary>
    /// Defines a time position of bookmark within a recording span.
    /// </summary>
    public partial interface IBookmarkEvent : ITimelineEvent
    {
    }

    /// <summary>
    /// Defines a time position of a motion event within a recording span.
    /// </summary>
    public partial interface IMotionEvent : ITimelineEvent
    {
    }

    /// <summary>
    /// Base class for different events found in the recording span
    /// </summary>
    public partial interface ITimelineEvent 
    {
        /// <summary>
        /// Span of time of interested.
        /// </summary>
        IDateTimeRange Range { get; }

        /// <summary>
        /// Number of second since the start of the event.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Timestamp in UTC indicating when the event occured.
        /// Any time representation must be in UTC before serialization.
        /// After deserialization, the Kind should be ignored (ie: Kind is DateTimeKind.Unspecified)
        /// </summary>
        DateTime EventTime { get; }
    }
}
