using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an archiver.
    /// </summary>
    public interface IArchiverRoleEntity : IRoleEntity
    {
        /// <summary>
        /// The maximum bandwidth allocated during fast backup mode. The value is expressed in bits per second
        /// Max value: 4294967294
        /// </summary>
        [Field("ArchiveBackupMaxBandwidth")]
        uint ArchiveBackupMaxBandwidth { get; set; }
        /// <summary>
        /// Wether a single archive file lasts for a fixed time or if it's closed when it reaches a predetermined size.
        /// </summary>
        [Field("ArchiveFileSizeEnabled")]
        bool ArchiveFileSizeEnabled { get; set; }
        /// <summary>
        /// The maximum CPU and network load before the archiving mode changes. The value is expressed in percentage
        /// Min value: 0
        /// Max value: 200
        /// </summary>
        [Field("ArchivingLoadThreshold")]
        int ArchivingLoadThreshold { get; set; }
        /// <summary>
        /// Whether audio should be recorded or not.
        /// </summary>
        [Field("AudioRecording")]
        bool AudioRecording { get; set; }
        /// <summary>
        /// Reference to Area entity to be used when auto discovering video units.
        /// </summary>
        [Field("AutodiscoverArea")]
        Guid AutodiscoverArea { get; set; }
        /// <summary>
        /// Number of days backup files are retained before the Archiver server automatically deletes them. Zero means forever.
        /// Max value: 255
        /// </summary>
        [Field("BackupRetentionPeriod")]
        int BackupRetentionPeriod { get; set; }
        /// <summary>
        /// Default time to record when a user starts playback session in <c>archiver</c> mode and clicks the manual recording button.
        /// Max value: 4294967295
        /// </summary>
        [Field("DefaultManualRecordingTime")]
        uint DefaultManualRecordingTime { get; set; }
        /// <summary>
        /// Whether old files will be deleted before deleting incidents if the archive location is out of disk space.
        /// </summary>
        [Field("DeleteOldFilesOnDiskFull")]
        bool DeleteOldFilesOnDiskFull { get; set; }
        /// <summary>
        /// Whether small recorded files will be consolidated.
        /// </summary>
        [Field("EnableArchiveConsolidation")]
        bool EnableArchiveConsolidation { get; set; }
        /// <summary>
        /// Whether old incidents will be deleted automatically with respect to retention time and file size settings.
        /// </summary>
        [Field("EnableAutomaticCleanup")]
        bool EnableAutomaticCleanup { get; set; }
        /// <summary>
        /// Whether the Archiver should be allowed to access cloud archives that were previously recorded on other Archiver roles.
        /// </summary>
        [Field("EnableCloudArchives")]
        bool EnableCloudArchives { get; set; }
        /// <summary>
        /// Whether the Archiver can process playback requests that require transcoding on the Archiver side.
        /// </summary>
        [Field("EnableEdgePlaybackRequests")]
        bool EnableEdgePlaybackRequests { get; set; }
        /// <summary>
        /// Whether the archiver will generate thumbnails. This is necessary for fast playback.
        /// </summary>
        [Field("EnableThumbnailsRequests")]
        bool EnableThumbnailsRequests { get; set; }
        /// <summary>
        /// Whether the recordings are encrypted or not.
        /// </summary>
        [Field("EncryptionEnabled")]
        bool EncryptionEnabled { get; set; }
        /// <summary>
        /// The encryption type used for the certificates.
        /// </summary>
        [Field("EncryptionType")]
        string EncryptionType { get; set; }
        /// <summary>
        /// Wheter the watermarking option is enabled or disabled.
        /// </summary>
        [Field("IsVideoWatermarking")]
        bool IsVideoWatermarking { get; set; }
        /// <summary>
        /// Maximum number of simultaneous clip export.
        /// Max value: 2147483647
        /// </summary>
        [Field("MaximumSimultaneousDownload")]
        int MaximumSimultaneousDownload { get; set; }
        /// <summary>
        /// Maximum duration of a single exported clip.
        /// Max value: 2147483647
        /// </summary>
        [Field("MaximumVideoLenght")]
        int MaximumVideoLenght { get; set; }
        /// <summary>
        /// Maximum size of a single exported clip.
        /// Max value: 2147483647
        /// </summary>
        [Field("MaximumVideoSize")]
        int MaximumVideoSize { get; set; }
        /// <summary>
        /// Whether metadata, if available, should be recorded or not.
        /// </summary>
        [Field("MetadataRecording")]
        bool MetadataRecording { get; set; }
        /// <summary>
        /// Default time to record after the triggering entity has returned to a normal state (if relevant). Used when no recording time is specified from actions.
        /// Max value: 4294967295
        /// </summary>
        [Field("PostEventRecordingTime")]
        uint PostEventRecordingTime { get; set; }
        /// <summary>
        /// Default time to record before the triggering entity has entered an alarm or triggered a response plan. Used when no recording time is specified from actions.
        /// Max value: 4294967295
        /// </summary>
        [Field("PreEventRecordingTime")]
        uint PreEventRecordingTime { get; set; }
        /// <summary>
        /// Unique ID of the GUID that is marked as the primary archiver.
        /// </summary>
        [Field("PrimaryArchiverId")]
        string PrimaryArchiverId { get; }
        /// <summary>
        /// The maximum disk space usage for protected video. The value is expressed in percent.
        /// Min value: 0
        /// Max value: 100
        /// </summary>
        [Field("ProtectedVideoThreshold")]
        int ProtectedVideoThreshold { get; set; }
        /// <summary>
        /// Whether recordings are stored redundantly in the two alternating databases.
        /// </summary>
        [Field("RedundantArchiving")]
        bool RedundantArchiving { get; set; }
        /// <summary>
        /// Whether the Telnet server is enabled or not.
        /// </summary>
        [Field("TelnetEnabled")]
        bool TelnetEnabled { get; set; }
        /// <summary>
        /// Administration Telnet password.
        /// </summary>
        [Field("TelnetPassword")]
        string TelnetPassword { get; set; }

        /// <summary>
        /// Gets this archiver's advanced settings.
        /// </summary>
        Task<ObservableCollection<IAdvanceSetting>> GetAdvancedSettingsAsync();

        /// <summary>
        /// Gets this archiver's associated cameras.
        /// </summary>
        /// <param name="query">A query to set filters on returned entities.</param>
        /// <returns>This archiver's associated cameras.</returns>
        Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter? query = null);

        /// <summary>
        /// Gets this archiver's associated encryption certificates.
        /// </summary>
        Task<ObservableCollection<IEncryptionCertificate>> GetEncryptionCertificatesAsync();

        /// <summary>
        /// Gets this archiver's associated extensions.
        /// </summary>
        Task<ObservableCollection<IExtension>> GetExtensionsAsync();

        /// <summary>
        /// Gets this archiver's NTP settings.
        /// </summary>
        Task<INTPSetting> GetNTPSettingsAsync();

        /// <summary>
        /// Gets this archiver's associated recording modes.
        /// </summary>
        Task<ObservableCollection<IRecordingMode>> GetRecordingModesAsync();

        /// <summary>
        /// Gets this archiver's associated video quality presets.
        /// </summary>
        Task<IVideoQualityPreset> GetVideoQualityPresetsAsync();

        /// <summary>
        /// Gets this archiver's associated video units.
        /// </summary>
        /// <param name="query">A query to set filters on returned entities.</param>
        /// <returns>This archiver's associated video units.</returns>
        Task<ObservableCollection<IEntity>> GetVideoUnitsAsync(IQueryFilter? query = null);
    }
}
