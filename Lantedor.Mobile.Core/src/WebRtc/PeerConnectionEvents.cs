/*
 * Event argument types, each carrying the single value one peer connection event reports: a remote
 * stream, a local ICE candidate or a new ICE state. Each is sealed and set only through its
 * constructor, so a handler cannot change what other handlers receive.
 */
namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// Arguments of <see cref="IWebRtcPeerConnection.AddStream"/>.
    /// </summary>
    public sealed class MediaStreamEvent : EventArgs
    {
        public MediaStreamEvent(IMediaStream stream)
        {
            Stream = stream;
        }

        public IMediaStream Stream { get; }
    }

    /// <summary>
    /// Arguments of <see cref="IWebRtcPeerConnection.OnIceCandidate"/>.
    /// </summary>
    public sealed class RtcIceCandidateEvent : EventArgs
    {
        /// <summary>
        /// The candidate is stored as given, without a null check.
        /// </summary>
        public RtcIceCandidateEvent(RtcIceCandidate candidate)
        {
            Candidate = candidate;
        }

        public RtcIceCandidate Candidate { get; }
    }

    /// <summary>
    /// Arguments of <see cref="IWebRtcPeerConnection.OnIceConnectionStateChange"/>.
    /// </summary>
    public sealed class IceConnectionStateChangeEvent : EventArgs
    {
        public IceConnectionStateChangeEvent(IceConnectionState iceConnectionState)
        {
            IceConnectionState = iceConnectionState;
        }

        public IceConnectionState IceConnectionState { get; }
    }
}
