namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// Opens the device's microphone as a WebRTC track. The platform head provides it.
    /// </summary>
    public interface IWebRtcMicrophoneTrackCreatorService
    {
        /// <summary>
        /// Opens the microphone as a track.
        /// </summary>
        /// <exception cref="Permissions.PermissionNotGrantedException">The microphone may not be used.</exception>
        Task<IWebRtcDisposableTrack> CreateMicrophoneTrackAsync();
    }
}
