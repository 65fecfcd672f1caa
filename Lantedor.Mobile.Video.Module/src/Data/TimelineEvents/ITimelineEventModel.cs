using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Video.Data.TimelineEvents;

/// <summary>
/// Represents an event to be displayed on a timeline
/// </summary>
public interface ITimelineEventModel : IComparable<ITimelineEventModel>, IEquatable<ITimelineEventModel>
{
    /// <summary>
    /// The color on the timeline that represents this event
    /// </summary>
    Color Color { get; }

    /// <summary>
    /// The event's details
    /// </summary>
    string Details { get; }

    /// <summary>
    /// The length of the event
    /// </summary>
    TimeSpan Duration { get; }

    /// <summary>
    /// Time when the event ended
    /// </summary>
    DateTime EndTime { get; }

    /// <summary>
    /// Time when the event occurred
    /// </summary>
    DateTime EventTime { get; }

    /// <summary>
    /// Time when the event started
    /// </summary>
    DateTime StartTime { get; }

    /// <summary>
    /// A smaller value means this event should be displayed first
    /// </summary>
    int DisplayPriority { get; }
}
