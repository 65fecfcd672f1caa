/*
 * Lists the property names of an auxiliary archiver role as string constants over those from
 * RoleEntityFields. Several values equal ArchiverRoleEntityFields constants but are declared
 * separately here.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class AuxiliaryArchiverRoleEntityFields : RoleEntityFields
    {
        public const string ArchiveBackupMaxBandwidthField = "ArchiveBackupMaxBandwidth";
        public const string ArchiveFileSizeEnabledField = "ArchiveFileSizeEnabled";
        public const string BackupRetentionPeriodField = "BackupRetentionPeriod";
        public const string DefaultManualRecordingTimeField = "DefaultManualRecordingTime";
        public const string DeleteOldFilesOnDiskFullField = "DeleteOldFilesOnDiskFull";
        public const string DiskLoadWarningLimitField = "DiskLoadWarningLimit";
        /// <summary>
        /// Its value is "EnableAudioRecording", not the "AudioRecording" used by
        /// ArchiverRoleEntityFields and CameraEntityFields, so these constants are not
        /// interchangeable; the same holds for EnableMetadataRecordingField.
        /// </summary>
        public const string EnableAudioRecordingField = "EnableAudioRecording";
        public const string EnableAutomaticCleanupField = "EnableAutomaticCleanup";
        public const string EnableMetadataRecordingField = "EnableMetadataRecording";
        public const string EnableThumbnailsRequestsField = "EnableThumbnailsRequests";
        public const string IsVideoWatermarkingField = "IsVideoWatermarking";
        public const string MaximumVideoLengthField = "MaximumVideoLength";
        public const string MaximumVideoSizeField = "MaximumVideoSize";
        public const string PostEventRecordingTimeField = "PostEventRecordingTime";
        public const string PreEventRecordingTimeField = "PreEventRecordingTime";
        public const string ProtectedVideoThresholdField = "ProtectedVideoThreshold";
    }
}
