using Lantedor.Mobile.Core.Behaviors;
using Lantedor.Mobile.UI.Video;

namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// A single feed combines every capability a player screen binds to: stream, time control, PTZ,
/// timeline and stream selection.
/// </summary>
public interface IVideoFeed : IDisposable, IPTZControl, ITimelineEventsSource, IVideoTimeControl, IVideoStream, IVideoStreamSelector, IBehaviorCollection
{
    /// <summary>
    /// Gets or sets this video feed informations
    /// </summary>
    IVideoStreamInfo StreamInfo { get; }
}
