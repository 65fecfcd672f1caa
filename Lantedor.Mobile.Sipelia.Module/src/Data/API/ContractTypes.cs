/*
 * Immutable records that carry call-signaling data, each keyed by a bridge id: an offer result, an
 * SDP answer, ICE candidates, ringing, hangup, hold, unhold and reject notices, plus a STUN server
 * address.
 */
using Lantedor.Mobile.Sipelia.Data;

namespace Lantedor.Mobile.Sipelia.Data.API;

public record OfferResult(string BridgeId);

public record AnswerPayload(
    string BridgeId,
    Answer Answer);

public record Answer(SignalingMessageType Type, string SDP);

public record IceCandidatePayload(
    string BridgeId,
    IceCandidate Candidate);

/// <summary>
/// SdpMid and SdpMLineIndex name the SDP media section this candidate belongs to.
/// </summary>
public record IceCandidate(
    string Candidate,
    string SdpMid,
    int SdpMLineIndex);

public record RingingPayload(
    string BridgeId);

public record HangupPayload(
    string BridgeId);

public record HoldPayload(
    string BridgeId);

public record UnholdPayload(
    string BridgeId);

public record RejectPayload(
    string BridgeId,
    int ReasonCode,
    string ReasonText);

public sealed record ApiStunServerAddress(string Address);
