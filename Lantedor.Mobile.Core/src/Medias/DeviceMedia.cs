namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// A picture or video obtained from the device.
    /// </summary>
    public class DeviceMedia
    {
        /// <summary>
        /// Initializes the media.
        /// </summary>
        public DeviceMedia(byte[] data, string extension)
        {
            Data = data;
            Extension = extension;
        }

        /// <summary>
        /// Gets the encoded content.
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// Gets the file extension of the content (".jpg", ".mp4"...).
        /// </summary>
        public string Extension { get; }
    }
}
