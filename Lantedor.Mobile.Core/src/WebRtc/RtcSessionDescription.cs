namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// A session description (SDP) with its type.
    /// </summary>
    public sealed class RtcSessionDescription
    {
        public RtcSessionDescription(RtcSdpType type, string sdp)
        {
            Type = type;
            Sdp = sdp;
        }

        public RtcSdpType Type { get; }

        public string Sdp { get; }
    }
}
