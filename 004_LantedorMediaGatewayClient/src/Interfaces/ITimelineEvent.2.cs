using System;
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Shared shape of motion and bookmark events; Range is expected to span EventTime to EventTime
    /// plus Duration.
    /// </summary>
    public interface ITimelineEvent
    {
        /// <summary>
        /// The start time of the event.
        /// </summary>
        DateTime EventTime { get; }

        /// <summary>
        /// The duration of the event.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// DateTime range
        /// </summary>
        IDateTimeRange Range { get; }

        /// <summary>
        /// Role of underlying operations in this timeline event.
        /// </summary>
        SignalREvent.TimelineEventKind TimelineEventKind { get; }
    }
}
