namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// Builds, shares and releases the video clients of the feeds: it answers the build and kill
/// requests the feeds publish, so resolving it once is enough to start it.
/// </summary>
internal interface IVideoClientService
{
}
