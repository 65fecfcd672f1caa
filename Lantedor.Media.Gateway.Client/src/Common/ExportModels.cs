using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Base class for export models.
    /// </summary>
    public abstract class ExportModel
    {
        /// <summary>
        /// Gets or sets id of the camera to export.
        /// </summary>
        public Guid CameraId { get; set; }

        /// <summary>
        /// Gets a range of time to export.
        /// </summary>
        public SerializableDateTimeSpan TimeRange { get; private set; } = new SerializableDateTimeSpan();
    }

    /// <summary>
    /// Export model for the G64 container.
    /// </summary>
    public class ExportG64Model : ExportModel
    {
        /// <summary>
        /// Retrieve or assign encryption key
        /// </summary>
        public string EncryptionKey { get; set; }
    }

    /// <summary>
    /// Export model for Mp4 container.
    /// </summary>
    public class ExportMp4Model : ExportModel
    {
        /// <summary>
        /// Retrieve or assign whether to exclude audio from export
        /// </summary>
        public bool ExcludeAudio { get; set; }
    }

    /// <summary>
    /// Export model for ASF container.
    /// </summary>
    public class ExportAsfModel : ExportModel
    {
        /// <summary>
        /// Retrieve or assign whether to exclude audio from export
        /// </summary>
        public bool ExcludeAudio { get; set; }

        /// <summary>
        /// Retrieve or assign whether to include date time overlay
        /// </summary>
        public bool IncludeDateTime { get; set; }

        /// <summary>
        /// Retrieve or assign whether to include camera name overlay
        /// </summary>
        public bool IncludeCameraName { get; set; }
    }
}
