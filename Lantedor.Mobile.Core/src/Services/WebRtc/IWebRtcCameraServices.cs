using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// The camera track of the current call.
    /// </summary>
    public interface IWebRtcCameraService
    {
        /// <summary>
        /// Raised with the new track whenever the camera track is replaced (a new call, a flip).
        /// </summary>
        event EventHandler<IMediaStreamTrack> MediaTrackChanged;

        /// <summary>
        /// Gets the current camera track, if there is one.
        /// </summary>
        bool TryGetCameraTrack(out IMediaStreamTrack mediaTrack);
    }

    /// <summary>
    /// What a call does with the camera: follows its track and holds it while the call is held.
    /// </summary>
    public interface IWebRtcCameraStateControllerService : IWebRtcCameraService
    {
        /// <summary>
        /// Stops (or resumes) sending video while the call is held.
        /// </summary>
        void HoldTrack(bool shouldHold);
    }

    /// <summary>
    /// What the call screen does with the camera: mute it and flip it.
    /// </summary>
    public interface IWebRtcCameraTrackControllerService : IWebRtcCameraService
    {
        /// <summary>
        /// Gets whether the device has both a front and a back camera.
        /// </summary>
        bool IsCameraFlipSupported { get; }

        /// <summary>
        /// Gets whether the user muted the camera.
        /// </summary>
        bool IsMuted { get; }

        /// <summary>
        /// Stops (or resumes) sending video at the user's request.
        /// </summary>
        void MuteTrack(bool shouldMute);

        /// <summary>
        /// Films with the other camera.
        /// </summary>
        Task FlipCameraAsync();
    }

    /// <summary>
    /// Owner of the camera track for calls: creates and releases it.
    /// </summary>
    public interface IWebRtcCameraControllerService : IWebRtcCameraStateControllerService, IWebRtcCameraTrackControllerService
    {
        /// <summary>
        /// Gets whether the current call holds the camera.
        /// </summary>
        bool IsHeld { get; }

        /// <summary>
        /// Opens the camera on <paramref name="cameraSide"/>; fails when the device has none there.
        /// </summary>
        Task<Result<IMediaStreamTrack>> TryCreateCameraTrackAsync(CameraSide cameraSide);

        /// <summary>
        /// Releases the camera track.
        /// </summary>
        void DisposeWebRtcTrack();
    }
}
