using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// Creates peer connections with the platform's WebRTC library. The platform head provides it.
    /// </summary>
    public interface IWebRtcPeerConnectionFactoryService
    {
        /// <summary>
        /// Creates a new peer connection using the servers of <paramref name="configuration"/>.
        /// </summary>
        Task<IWebRtcPeerConnection> CreatePeerConnectionAsync(RtcConfiguration configuration);
    }
}
