using System;
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Shared shape of motion and bookmark events; Range is expected to span EventTime to EventTime
    /// plus Duration.
    /// </summary>
    public partial interface ITimelineEvent
    {
        /// <summary>
        /// Role of underlying operations in this timeline event.
        /// </summary>
        SignalREvent.TimelineEventKind TimelineEventKind { get; }
    }
}
