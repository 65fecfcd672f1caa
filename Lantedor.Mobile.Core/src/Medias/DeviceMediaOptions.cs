namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// How a photo is taken with the camera.
    /// </summary>
    public class DevicePhotoMediaCaptureOptions
    {
        /// <summary>
        /// Gets or sets the camera used.
        /// </summary>
        public CameraDevice Device { get; set; }

        /// <summary>
        /// Gets or sets whether the photo is also saved to the phone's album.
        /// </summary>
        public bool SaveToAlbum { get; set; }

        /// <summary>
        /// Gets or sets whether the photo keeps its metadata (place, time, camera).
        /// </summary>
        public bool SaveMetaData { get; set; }

        /// <summary>
        /// Gets or sets the JPEG quality, from 0 to 100.
        /// </summary>
        public int CompressionQuality { get; set; } = 100;

        /// <summary>
        /// Gets or sets the size the photo is reduced to.
        /// </summary>
        public PhotoSize PhotoSize { get; set; }
    }

    /// <summary>
    /// How a photo picked from the gallery is given.
    /// </summary>
    public class DevicePhotoMediaSelectionOptions
    {
        /// <summary>
        /// Gets or sets whether the photo keeps its metadata (place, time, camera).
        /// </summary>
        public bool SaveMetaData { get; set; }

        /// <summary>
        /// Gets or sets the JPEG quality, from 0 to 100.
        /// </summary>
        public int CompressionQuality { get; set; } = 100;

        /// <summary>
        /// Gets or sets the size the photo is reduced to.
        /// </summary>
        public PhotoSize PhotoSize { get; set; }
    }

    /// <summary>
    /// How a video is recorded with the camera.
    /// </summary>
    public class DeviceVideoMediaCaptureOptions
    {
        /// <summary>
        /// Gets or sets the camera used.
        /// </summary>
        public CameraDevice Device { get; set; }

        /// <summary>
        /// Gets or sets whether the video is also saved to the phone's album.
        /// </summary>
        public bool SaveToAlbum { get; set; }

        /// <summary>
        /// Gets or sets whether the video keeps its metadata (place, time, camera).
        /// </summary>
        public bool SaveMetaData { get; set; }

        /// <summary>
        /// Gets or sets the recording quality.
        /// </summary>
        public VideoQuality Quality { get; set; }
    }
}
