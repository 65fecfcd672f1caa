namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// Options of an offer: whether the remote side is asked to send video and audio.
    /// </summary>
    public sealed class RtcOfferOptions
    {
        public RtcOfferOptions(bool offerToReceiveVideo, bool offerToReceiveAudio)
        {
            OfferToReceiveVideo = offerToReceiveVideo;
            OfferToReceiveAudio = offerToReceiveAudio;
        }

        public bool OfferToReceiveVideo { get; }

        public bool OfferToReceiveAudio { get; }
    }
}
