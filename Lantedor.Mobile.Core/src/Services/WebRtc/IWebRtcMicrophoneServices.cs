using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// What the call screen does with the microphone: mute it.
    /// </summary>
    public interface IWebRtcMicrophoneService
    {
        /// <summary>
        /// Gets whether the user muted the microphone.
        /// </summary>
        bool IsMuted { get; }

        /// <summary>
        /// Stops (or resumes) sending sound at the user's request.
        /// </summary>
        void MuteTrack(bool shouldMute);
    }

    /// <summary>
    /// Owner of the microphone track for calls: creates it, holds it with the call and releases it.
    /// </summary>
    public interface IWebRtcMicrophoneControllerService
    {
        /// <summary>
        /// Opens the microphone as a track, releasing any earlier one.
        /// </summary>
        Task<IMediaStreamTrack> CreateMicrophoneTrackAsync();

        /// <summary>
        /// Stops (or resumes) sending sound while the call is held.
        /// </summary>
        void HoldTrack(bool shouldHold);

        /// <summary>
        /// Releases the microphone track.
        /// </summary>
        void DisposeWebRtcTrack();
    }
}
