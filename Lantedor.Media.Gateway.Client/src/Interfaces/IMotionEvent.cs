/*
 * Describes a timeline event that carries an integer motion value and can be compared for equality
 * with other motion events.
 */
using System;
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public partial interface IMotionEvent : ITimelineEvent, IEquatable<IMotionEvent>
    {
        int Value { get; }
    }
}
