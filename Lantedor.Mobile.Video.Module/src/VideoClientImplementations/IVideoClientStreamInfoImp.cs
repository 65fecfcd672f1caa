using Lantedor.Mobile.Video.Interfaces;

namespace Lantedor.Mobile.Video.VideoClientImplementations;

/// <summary>
/// The part of a video feed that keeps the display texts of its stream information.
/// </summary>
internal interface IVideoClientStreamInfoImp : IVideoClientImp, IVideoStreamInfo
{
}
