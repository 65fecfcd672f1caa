/*
 * Signaling message kinds; member names are lowercase, so their string form is lowercase too.
 */
namespace Lantedor.Mobile.Sipelia.Data.API
{
    public enum SignalingMessageType
    {
        icecandidate,
        answer,
        offer,
        hangup,
        reject,
        ringing,
        hold,
        unhold
    }
}
