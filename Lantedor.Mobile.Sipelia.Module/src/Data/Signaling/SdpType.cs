/*
 * SDP description types; the lowercase names match the WebRTC session description type strings.
 */
namespace Lantedor.Mobile.Sipelia.Data.Signaling
{
    public enum SdpType
    {
        offer,
        pranswer,
        answer,
        rollback
    }
}
