namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// Type of a session description; the values follow WebRTC's order (offer, pranswer, answer,
    /// rollback), which signaling messages cast to and from.
    /// </summary>
    public enum RtcSdpType
    {
        Offer,
        PrAnswer,
        Answer,
        Rollback,
    }
}
