namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// Configuration a peer connection is created with: the STUN and TURN servers it uses.
    /// </summary>
    public sealed class RtcConfiguration
    {
        public RtcConfiguration(RtcIceServer[] iceServers)
        {
            IceServers = iceServers ?? Array.Empty<RtcIceServer>();
        }

        public RtcIceServer[] IceServers { get; }
    }
}
