/*
 * Extension methods convert signaling records to and from their WebRTC counterparts field by
 * field, so data can move between the signaling layer and the WebRTC library.
 */
using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Sipelia.Data.Signaling;

public static class SignalingMessageConversions
{
    public static IceCandidate FromWebRtcDefinition(this RtcIceCandidate candidate)
        => new IceCandidate(candidate.Candidate, candidate.SdpMid, candidate.SdpMLineIndex);

    public static RtcIceCandidate ToWebRtcDefinition(this IceCandidate candidate)
        => new RtcIceCandidate(candidate.candidate, candidate.sdpMid, candidate.sdpMLineIndex);

    /// <summary>
    /// The enum casts keep the underlying number, so each member maps to the one with the same
    /// numeric value.
    /// </summary>
    public static SdpType FromWebRtcDefinition(this RtcSdpType rtcSdpType) => (SdpType)rtcSdpType;
    public static RtcSdpType ToWebRtcDefinition(this SdpType sdpType) => (RtcSdpType)sdpType;

    public static SessionDescription FromWebRtcDefinition(this RtcSessionDescription sdp)
        => new SessionDescription(FromWebRtcDefinition(sdp.Type), sdp.Sdp);

    public static RtcSessionDescription ToWebRtcDefinition(this SessionDescription sdp)
        => new RtcSessionDescription(ToWebRtcDefinition(sdp.type), sdp.sdp);
}
