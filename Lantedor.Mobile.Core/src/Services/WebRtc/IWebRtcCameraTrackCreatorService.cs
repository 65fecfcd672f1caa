using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// Opens the device's cameras as WebRTC tracks. The platform head provides it.
    /// </summary>
    public interface IWebRtcCameraTrackCreatorService
    {
        /// <summary>
        /// Whether the device has a front camera to film with.
        /// </summary>
        bool CanProvideFrontCameraTrack();

        /// <summary>
        /// Whether the device has a back camera to film with.
        /// </summary>
        bool CanProvideBackCameraTrack();

        /// <summary>
        /// Opens the camera on <paramref name="cameraSide"/> as a track.
        /// </summary>
        /// <exception cref="Permissions.PermissionNotGrantedException">The camera may not be used.</exception>
        Task<IWebRtcDisposableTrack> CreateWebRtcTrackAsync(CameraSide cameraSide);
    }
}
