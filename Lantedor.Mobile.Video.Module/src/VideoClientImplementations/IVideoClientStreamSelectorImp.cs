using Lantedor.Mobile.Video.Interfaces;

namespace Lantedor.Mobile.Video.VideoClientImplementations;

/// <summary>
/// The part of a video feed that picks its video source and stream; shares the feed's task synchronizer.
/// </summary>
internal interface IVideoClientStreamSelectorImp : IVideoClientImp, IVideoClientTaskExecutor, IVideoStreamSelector
{
}
