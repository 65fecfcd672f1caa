/*
 * Gathers the property names of an archiver role as string constants, adding them to those reached
 * through RoleEntityFields. Each value is the constant's name minus the Field suffix, for example
 * RedundantArchivingField holds "RedundantArchiving".
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class ArchiverRoleEntityFields : RoleEntityFields
    {
        public const string ArchiveBackupMaxBandwidthField = "ArchiveBackupMaxBandwidth";
        public const string ArchiveFileSizeEnabledField = "ArchiveFileSizeEnabled";
        public const string ArchivingLoadThresholdField = "ArchivingLoadThreshold";
        /// <summary>
        /// "AudioRecording" is the same string CameraEntityFields declares for its
        /// AudioRecordingField.
        /// </summary>
        public const string AudioRecordingField = "AudioRecording";
        public const string AutodiscoverAreaField = "AutodiscoverArea";
        /// <summary>
        /// The same string is declared separately in ArchiverAgentEntityFields and
        /// AuxiliaryArchiverRoleEntityFields, so each class answers with its own copy of an equal
        /// value.
        /// </summary>
        public const string BackupRetentionPeriodField = "BackupRetentionPeriod";
        public const string DefaultManualRecordingTimeField = "DefaultManualRecordingTime";
        public const string DeleteOldFilesOnDiskFullField = "DeleteOldFilesOnDiskFull";
        public const string EnableArchiveConsolidationField = "EnableArchiveConsolidation";
        public const string EnableAutomaticCleanupField = "EnableAutomaticCleanup";
        public const string EnableCloudArchivesField = "EnableCloudArchives";
        public const string EnableEdgePlaybackRequestsField = "EnableEdgePlaybackRequests";
        public const string EnableThumbnailsRequestsField = "EnableThumbnailsRequests";
        public const string EncryptionEnabledField = "EncryptionEnabled";
        public const string EncryptionTypeField = "EncryptionType";
        public const string IsVideoWatermarkingField = "IsVideoWatermarking";
        public const string MaximumSimultaneousDownloadField = "MaximumSimultaneousDownload";
        public const string MaximumVideoLenghtField = "MaximumVideoLenght";
        public const string MaximumVideoSizeField = "MaximumVideoSize";
        public const string MetadataRecordingField = "MetadataRecording";
        /// <summary>
        /// The pre- and post-event names match those in CameraEntityFields and
        /// AuxiliaryArchiverRoleEntityFields string for string.
        /// </summary>
        public const string PostEventRecordingTimeField = "PostEventRecordingTime";
        public const string PreEventRecordingTimeField = "PreEventRecordingTime";
        public const string PrimaryArchiverIdField = "PrimaryArchiverId";
        public const string ProtectedVideoThresholdField = "ProtectedVideoThreshold";
        public const string RedundantArchivingField = "RedundantArchiving";
        public const string TelnetEnabledField = "TelnetEnabled";
        /// <summary>
        /// Holds only the property name "TelnetPassword", no password value.
        /// </summary>
        public const string TelnetPasswordField = "TelnetPassword";
    }
}
