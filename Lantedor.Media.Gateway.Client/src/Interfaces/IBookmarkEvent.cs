/*
 * Describes a timeline event that carries a details string and can be compared for equality with
 * other bookmark events.
 */
using System;
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public partial interface IBookmarkEvent : ITimelineEvent, IEquatable<IBookmarkEvent>
    {
        string Details { get; }
    }
}
