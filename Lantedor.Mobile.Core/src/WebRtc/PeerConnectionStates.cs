namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// State of a peer connection, as WebRTC names it.
    /// </summary>
    public enum PeerConnectionState
    {
        New,
        Connecting,
        Connected,
        Disconnected,
        Failed,
        Closed,
    }

    /// <summary>
    /// State of the offer/answer exchange, as WebRTC names it.
    /// </summary>
    public enum SignalingState
    {
        Stable,
        HaveLocalOffer,
        HaveLocalPrAnswer,
        HaveRemoteOffer,
        HaveRemotePrAnswer,
        Closed,
    }

    /// <summary>
    /// State of the ICE agent, as WebRTC names it.
    /// </summary>
    public enum IceConnectionState
    {
        New,
        Checking,
        Connected,
        Completed,
        Failed,
        Disconnected,
        Closed,
    }
}
