/*
 * Holds the property names of an archiver agent as string constants, extending the set from
 * AgentEntityFields, whose members are reached through this class name as well. The values repeat
 * the constant names without the Field suffix, so TelnetPortField is "TelnetPort". The names fall
 * into backup, database, notification and port groups.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class ArchiverAgentEntityFields : AgentEntityFields
    {
        public const string ArchiveBackupPathField = "ArchiveBackupPath";
        public const string ArchivingPriorityField = "ArchivingPriority";
        /// <summary>
        /// The four AutomaticBackup names and EnableAutomaticBackupField are five separate strings;
        /// none is built from another.
        /// </summary>
        public const string AutomaticBackupFileCountField = "AutomaticBackupFileCount";
        public const string AutomaticBackupFrequencyField = "AutomaticBackupFrequency";
        public const string AutomaticBackupTimeField = "AutomaticBackupTime";
        public const string BackupFolderField = "BackupFolder";
        public const string BackupRetentionPeriodField = "BackupRetentionPeriod";
        public const string DatabaseFolderField = "DatabaseFolder";
        public const string DatabaseInstanceField = "DatabaseInstance";
        public const string DatabaseNameField = "DatabaseName";
        /// <summary>
        /// Holds only the property name "DatabasePassword"; no credential value is stored in this
        /// class.
        /// </summary>
        public const string DatabasePasswordField = "DatabasePassword";
        public const string DatabaseUserField = "DatabaseUser";
        public const string DeleteOldBackupFilesOnDiskFullField = "DeleteOldBackupFilesOnDiskFull";
        public const string EnableAutomaticBackupField = "EnableAutomaticBackup";
        public const string EnableBackupCompressionField = "EnableBackupCompression";
        public const string NotificationsDatabaseUsageField = "NotificationsDatabaseUsage";
        /// <summary>
        /// "NotificationsDatabaseUsageAsPercentage" is its own name, not a variant derived from the
        /// constant above it.
        /// </summary>
        public const string NotificationsDatabaseUsageAsPercentageField = "NotificationsDatabaseUsageAsPercentage";
        public const string NotificationsDiskSpaceField = "NotificationsDiskSpace";
        public const string NotificationsOnlyWhenLimitIsReachedField = "NotificationsOnlyWhenLimitIsReached";
        public const string NotificationsRemainingGbField = "NotificationsRemainingGb";
        public const string RtspPortField = "RtspPort";
        /// <summary>
        /// RtspPortField and RtspPortUnitControlField name two separate properties; the shared
        /// prefix does not link their values.
        /// </summary>
        public const string RtspPortUnitControlField = "RtspPortUnitControl";
        public const string TelnetPortField = "TelnetPort";
    }
}
