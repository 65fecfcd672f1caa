namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// An ICE candidate and the media section it belongs to.
    /// </summary>
    public sealed class RtcIceCandidate
    {
        public RtcIceCandidate(string candidate, string sdpMid, int sdpMLineIndex)
        {
            Candidate = candidate;
            SdpMid = sdpMid;
            SdpMLineIndex = sdpMLineIndex;
        }

        public string Candidate { get; }

        public string SdpMid { get; }

        public int SdpMLineIndex { get; }
    }
}
