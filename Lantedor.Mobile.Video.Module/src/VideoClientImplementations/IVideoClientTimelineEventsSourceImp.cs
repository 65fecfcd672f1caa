using Lantedor.Mobile.Video.Interfaces;

namespace Lantedor.Mobile.Video.VideoClientImplementations;

/// <summary>
/// The part of a video feed that gathers the timeline events of a time range; shares the feed's task synchronizer.
/// </summary>
internal interface IVideoClientTimelineEventsSourceImp : IVideoClientImp, IVideoClientTaskExecutor, ITimelineEventsSource
{
}
