using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an archiver agent and the settings that are unique to that role.
    /// </summary>
    public interface IArchiverAgentEntity : IAgentEntity
    {
        /// <summary>
        /// Network path or local path where automatic backups are saved.
        /// </summary>
        [Field("ArchiveBackupPath")]
        string ArchiveBackupPath { get; set; }

        /// <summary>
        /// The priority of the archiving thread for the archiver.
        /// </summary>
        [Field("ArchivingPriority")]
        int ArchivingPriority { get; set; }

        /// <summary>
        /// The maximum number of backup files to retain on disk.
        /// </summary>
        [Field("AutomaticBackupFileCount")]
        int AutomaticBackupFileCount { get; set; }

        /// <summary>
        /// Backup frequency. Possible values: Daily , Weekly .
        /// </summary>
        [Field("AutomaticBackupFrequency")]
        string AutomaticBackupFrequency { get; set; }

        /// <summary>
        /// The time to perform backups. This could include a day component in the case of weekly backups.
        /// </summary>
        [Field("AutomaticBackupTime")]
        TimeSpan AutomaticBackupTime { get; set; }

        /// <summary>
        /// Path where automatic and mnual database backup files are saved.
        /// </summary>
        [Field("BackupFolder")]
        string BackupFolder { get; set; }

        /// <summary>
        /// Number of days backup files are retained before the Archiver automatically deletes them. Zero means forever.
        /// Min value: 0
        /// Max value: 255
        /// </summary>
        [Field("BackupRetentionPeriod")]
        int BackupRetentionPeriod { get; set; }

        /// <summary>
        /// Physical path to the database folder.
        /// </summary>
        [Field("DatabaseFolder")]
        string DatabaseFolder { get; set; }

        /// <summary>
        /// Instance name of the database.
        /// </summary>
        [Field("DatabaseInstance")]
        string DatabaseInstance { get; set; }

        /// <summary>
        /// Database name.
        /// </summary>
        [Field("DatabaseName")]
        string DatabaseName { get; set; }

        /// <summary>
        /// Database password.
        /// </summary>
        [Field("DatabasePassword")]
        string DatabasePassword { get; set; }

        /// <summary>
        /// Database user.
        /// </summary>
        [Field("DatabaseUser")]
        string DatabaseUser { get; set; }

        /// <summary>
        /// Whether old backup files will be deleted before deleting incidents if the backup location is out of disk space.
        /// </summary>
        [Field("DeleteOldBackupFilesOnDiskFull")]
        bool DeleteOldBackupFilesOnDiskFull { get; set; }
        /// <summary>
        /// Whether newly created backup files will be automatically added to the existing backup logs.
        /// </summary>
        [Field("EnableAutomaticBackup")]
        bool EnableAutomaticBackup { get; set; }
        /// <summary>
        /// Indicates whether backup files are compressed or not.
        /// </summary>
        [Field("EnableBackupCompression")]
        bool EnableBackupCompression { get; set; }

        /// <summary>
        /// Whether the system sends a notification when the database usage has reached a specified limit.
        /// </summary>
        [Field("NotificationsDatabaseUsage")]
        bool NotificationsDatabaseUsage { get; set; }
        /// <summary>
        /// Database usage threshold limit.
        /// Min value: 0
        /// Max value: 100
        /// </summary>
        [Field("NotificationsDatabaseUsageAsPercentage")]
        int NotificationsDatabaseUsageAsPercentage { get; set; }
        /// <summary>
        /// Whether a notification is sent when the disk space has reached a specified limit.
        /// </summary>
        [Field("NotificationsDiskSpace")]
        bool NotificationsDiskSpace { get; set; }
        /// <summary>
        /// Whether a notification is sent only when the database usage has reached the specified limit.
        /// </summary>
        [Field("NotificationsOnlyWhenLimitIsReached")]
        bool NotificationsOnlyWhenLimitIsReached { get; set; }
        /// <summary>
        /// Threshold limit for the remaining disk space in GB. When the remaining disk space reaches the threshold set, a notification is sent.
        /// Min value: 0
        /// Max value: 18446744073709551615
        /// </summary>
        [Field("NotificationsRemainingGb")]
        int NotificationsRemainingGb { get; set; }

        /// <summary>
        /// The RTSP port used to transmit video.
        /// Min value: 0
        /// Max value: 65535
        /// </summary>
        [Field("RtspPort")]
        int RtspPort { get; set; }
        /// <summary>
        /// The RTSP port used transmit device events and control information.
        /// Min value: 0
        /// Max value: 65535
        /// </summary>
        [Field("RtspPortUnitControl")]
        int RtspPortUnitControl { get; set; }
        /// <summary>
        /// The telnet port.
        /// Min value: 0
        /// Max value: 65535
        /// </summary>
        [Field("TelnetPort")]
        int TelnetPort { get; set; }

        /// <summary>
        /// Gets information about the archiver.
        /// </summary>
        Task<IFieldObject> GetArchiverStatsAsync();

        /// <summary>
        /// Creates a database. Requires the "Delete incidents" privilege.
        /// </summary>
        Task<IRestResponse> CreateDatabaseAsync(IDatabaseCreateInfo value, CancellationToken? token = null);

        /// <summary>
        /// Backs up the databse
        /// </summary>
        /// <param name="folder">The folder where the backup will be saved to.</param>
        /// <param name="enableCompression">Whether the backup file will be compressed or not. The default value is true.</param>
        Task<IRestResponse> CreateDatabaseBackupAsync(string folder, bool? enableCompression, CancellationToken? token = null);

        /// <summary>
        /// Deletes the database. 'waitTimeout' will be used for stopping other tasks.
        /// </summary>
        Task<IRestResponse> DeleteDatabaseAsync(CancellationToken? token = null);

        /// <summary>
        /// Gets all the drive groups on this server.
        /// </summary>
        Task<List<IFieldObject>> GetDriveGroupsAsync();

        /// <summary>
        /// Restores a database from a backup file
        /// </summary>
        /// <param name="file">The database backup file to restore</param>
        Task<IRestResponse> RestoreDatabaseBackupAsync(string file, CancellationToken? token = null);

        /// <summary>
        /// Sets the database connection settings. Requires the "Delete incidents" privilege.
        /// </summary>
        Task<IRestResponse> SetDatabaseAsync(IDatabaseInfo value, CancellationToken? token = null);

        /// <summary>
        /// Upgrades the database using the current Security Center version.
        /// </summary>
        Task<IRestResponse> UpgradeDatabaseAsync(CancellationToken? token = null);
    }
}
