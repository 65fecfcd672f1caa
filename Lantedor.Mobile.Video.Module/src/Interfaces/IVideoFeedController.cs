/*
 * Internal contract for disposable controllers that are attached to a video feed and can stop and
 * restart controlling it.
 */
namespace Lantedor.Mobile.Video.Interfaces;

internal interface IVideoFeedController : IDisposable
{
    void SetVideoFeed(IVideoFeed videoFeed);
    void StopControlling();
    void RestartControlling();
}
