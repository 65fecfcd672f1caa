using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// A local track together with the device resources (camera, microphone) it holds; disposing
    /// it releases them.
    /// </summary>
    public interface IWebRtcDisposableTrack : IDisposable
    {
        /// <summary>
        /// Gets the track.
        /// </summary>
        IMediaStreamTrack MediaStreamTrack { get; }
    }
}
