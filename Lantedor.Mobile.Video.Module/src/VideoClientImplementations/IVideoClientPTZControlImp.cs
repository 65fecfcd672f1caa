using Lantedor.Mobile.Video.Interfaces;

namespace Lantedor.Mobile.Video.VideoClientImplementations;

/// <summary>
/// The part of a video feed that sends PTZ commands and goes to presets; shares the feed's task synchronizer.
/// </summary>
internal interface IVideoClientPTZControlImp : IVideoClientImp, IVideoClientTaskExecutor, IPTZControl
{
}
