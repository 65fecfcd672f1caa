/*
 * An ICE candidate line with its media id and m-line index.
 */
namespace Lantedor.Mobile.Sipelia.Data.Signaling;

public record IceCandidate(String candidate, String sdpMid, Int32 sdpMLineIndex);
