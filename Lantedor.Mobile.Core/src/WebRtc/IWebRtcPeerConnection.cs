namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// A WebRTC peer connection: one offer/answer exchange, its ICE candidates and media tracks.
    /// The platform's WebRTC library provides it.
    /// </summary>
    public interface IWebRtcPeerConnection
    {
        /// <summary>
        /// Raised when the ICE connection state changes.
        /// </summary>
        event EventHandler<IceConnectionStateChangeEvent> OnIceConnectionStateChange;

        /// <summary>
        /// Raised when a local ICE candidate is found; it is to be sent to the remote side.
        /// </summary>
        event EventHandler<RtcIceCandidateEvent> OnIceCandidate;

        /// <summary>
        /// Raised when the remote side adds a media stream.
        /// </summary>
        event EventHandler<MediaStreamEvent> AddStream;

        /// <summary>
        /// Gets the state of the connection.
        /// </summary>
        PeerConnectionState ConnectionState { get; }

        /// <summary>
        /// Gets the state of the offer/answer exchange.
        /// </summary>
        SignalingState SignalingState { get; }

        /// <summary>
        /// Gets the remote session description, or null while none is set.
        /// </summary>
        RtcSessionDescription RemoteDescription { get; }

        /// <summary>
        /// Creates an offer.
        /// </summary>
        Task<RtcSessionDescription> CreateOffer(RtcOfferOptions options);

        /// <summary>
        /// Creates an answer to the remote offer.
        /// </summary>
        Task<RtcSessionDescription> CreateAnswer();

        /// <summary>
        /// Sets the local session description.
        /// </summary>
        Task SetLocalDescription(RtcSessionDescription sessionDescription);

        /// <summary>
        /// Sets the remote session description.
        /// </summary>
        Task SetRemoteDescription(RtcSessionDescription sessionDescription);

        /// <summary>
        /// Adds a candidate received from the remote side; a remote description must be set.
        /// </summary>
        Task AddIceCandidate(RtcIceCandidate candidate);

        /// <summary>
        /// Adds a local track to the streams named by <paramref name="streamIds"/>.
        /// </summary>
        Task<IRtcRtpSender> AddTrack(IMediaStreamTrack track, string[] streamIds);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        Task Close();
    }
}
