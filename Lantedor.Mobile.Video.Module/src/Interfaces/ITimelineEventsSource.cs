using Lantedor.Mobile.Video.Data.TimelineEvents;

namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// Provides the timeline events for a feed, cached over the queried time range.
/// </summary>
public interface ITimelineEventsSource
{
    /// <summary>
    /// Raised with the newly received list each time a query completes.
    /// </summary>
    event EventHandler<IList<ITimelineEventModel>>? TimelineEventsReceived;

    /// <summary>
    /// The events that are query - ed from the cameras
    /// </summary>
    IList<ITimelineEventModel> TimelineEvents { get; }

    /// <summary>
    /// This method will trigger a query to the unit if the <paramref name="time"/> is not already in the cached range, otherwise it will only return a value from
    /// where it is stored.
    /// </summary>
    /// <param name="time">The time to look at in the unit</param>
    /// <returns>All the events that are happening close to the specified <paramref name="time"/></returns>
    IList<string> GetEventDetailsNear(DateTime time);

    /// <summary>
    /// Will set the query time range to query for <see cref="TimelineEvents"/>.
    /// </summary>
    /// <param name="startTime">time for the start of the archive query</param>
    /// <param name="duration">the duration of the query</param>
    Task SpecifyTimeRange(DateTime startTime, TimeSpan duration);
}
