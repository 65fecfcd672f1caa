/*
 * Pairs SDP text with its SdpType, as exchanged during signaling.
 */
namespace Lantedor.Mobile.Sipelia.Data.Signaling;

public record SessionDescription(SdpType type, string sdp);
