/*
 * Exposes a single event that delivers video data to subscribers.
 */
using Lantedor.Mobile.UI.Video;

namespace Lantedor.Mobile.Video.Interfaces;
public interface IVideoStream
{
    event EventHandler<IVideoData>? DataReceived;
}
