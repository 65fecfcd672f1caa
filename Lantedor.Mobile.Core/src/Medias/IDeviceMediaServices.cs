namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// Photos from the phone's camera or gallery. The platform head provides it.
    /// </summary>
    public interface IDevicePhotoMediaService
    {
        /// <summary>
        /// Gets whether the phone can take photos.
        /// </summary>
        bool CanTakePhoto { get; }

        /// <summary>
        /// Takes a photo with the camera.
        /// </summary>
        Task<DeviceMediaResult> TakePhotoAsync(DevicePhotoMediaCaptureOptions options);

        /// <summary>
        /// Lets the user pick a photo from the gallery.
        /// </summary>
        Task<DeviceMediaResult> SelectPhotoAsync(DevicePhotoMediaSelectionOptions options);
    }

    /// <summary>
    /// Videos from the phone's camera or gallery. The platform head provides it.
    /// </summary>
    public interface IDeviceVideoMediaService
    {
        /// <summary>
        /// Gets whether the phone can record videos.
        /// </summary>
        bool CanTakeVideo { get; }

        /// <summary>
        /// Records a video with the camera.
        /// </summary>
        Task<DeviceMediaResult> TakeVideoAsync(DeviceVideoMediaCaptureOptions options);

        /// <summary>
        /// Lets the user pick a video from the gallery.
        /// </summary>
        Task<DeviceMediaResult> SelectVideoAsync();
    }
}
