namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// Routes the sound of a call to the loudspeaker or the earpiece. The platform head provides it.
    /// </summary>
    public interface ISpeakerphoneController
    {
        /// <summary>
        /// Raised when the sound route changes, by this controller or by the phone.
        /// </summary>
        event EventHandler SpeakerphoneStateChanged;

        /// <summary>
        /// Gets whether the sound goes to the loudspeaker.
        /// </summary>
        bool IsSpeakerphoneOn { get; }

        /// <summary>
        /// Sends the sound to the loudspeaker (true) or the earpiece (false).
        /// </summary>
        void SetSpeakerphone(bool isSpeakerphoneOn);
    }
}
