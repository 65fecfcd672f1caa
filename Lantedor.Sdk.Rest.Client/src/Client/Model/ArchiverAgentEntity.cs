using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Entity representing the Lantedor Archiver.
    /// </summary>
    [EntityType(typeof(IArchiverAgentEntity), typeof(ArchiverAgentEntity))]
    public class ArchiverAgentEntity : AgentEntity, IArchiverAgentEntity
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of the archiver agent entity.
        /// </summary>
        public ArchiverAgentEntity()
        {
        }

        /// <summary>
        /// Creates a new instance of the archiver agent entity from an existing entity object.
        /// </summary>
        /// <param name="source">The object to copy from.</param>
        public ArchiverAgentEntity(IEntity source)
            : base(source)
        {
        }
        #endregion

        #region Fields
        /// <summary>
        /// The file path where the Archiver backs-up its database
        /// </summary>
        [Field("ArchiveBackupPath")]
        public string ArchiveBackupPath
        {
            // Each property name passed to GetField and SetField matches its Field attribute, so
            // renaming a property through nameof keeps the two in step only while they stay
            // identical.
            get => GetField(nameof(ArchiveBackupPath));
            set => SetField(newValue: value, propertyName: nameof(ArchiveBackupPath));
        }

        /// <summary>
        /// Priority given to archiving when Archiver as other processes to handle.
        /// </summary>
        [Field("ArchivingPriority")]
        public int ArchivingPriority
        {
            // The typed GetField overload converts the stored value to the property's type on
            // read.
            get => GetField<int>(nameof(ArchivingPriority));
            set => SetField(value, nameof(ArchivingPriority));
        }

        /// <summary>
        /// The number of backup files to save on disk.
        /// </summary>
        [Field("AutomaticBackupFileCount")]
        public int AutomaticBackupFileCount
        {
            get => GetField<int>(nameof(AutomaticBackupFileCount));
            set => SetField(value, nameof(AutomaticBackupFileCount));
        }

        /// <summary>
        /// The frequency at which the Archiver performs automatic backups.
        /// </summary>
        [Field("AutomaticBackupFrequency")]
        public string AutomaticBackupFrequency
        {
            get => GetField(nameof(AutomaticBackupFrequency));
            set => SetField(newValue: value, propertyName: nameof(AutomaticBackupFrequency));
        }

        /// <summary>
        /// The time at which the Archiver performs automatic backups.
        /// </summary>
        [Field("AutomaticBackupTime")]
        public System.TimeSpan AutomaticBackupTime
        {
            // The stored value is read back as a TimeSpan.
            get => GetField<System.TimeSpan>(nameof(AutomaticBackupTime));
            set => SetField(value, nameof(AutomaticBackupTime));
        }

        /// <summary>
        /// The file path where the Archiver backs-up its database.
        /// </summary>
        [Field("BackupFolder")]
        public string BackupFolder
        {
            // This path has the same description as ArchiveBackupPath but is stored under a
            // separate field key, so setting one never changes the other.
            get => GetField(nameof(BackupFolder));
            set => SetField(newValue: value, propertyName: nameof(BackupFolder));
        }

        /// <summary>
        /// The maximum age for a backup file.
        /// </summary>
        [Field("BackupRetentionPeriod")]
        public int BackupRetentionPeriod
        {
            // Stored as a plain int; the unit of the retention period is not fixed by this class.
            get => GetField<int>(nameof(BackupRetentionPeriod));
            set => SetField(value, nameof(BackupRetentionPeriod));
        }

        /// <summary>
        /// The folder where the Archiver database files are stored.
        /// </summary>
        [Field("DatabaseFolder")]
        public string DatabaseFolder
        {
            get => GetField(nameof(DatabaseFolder));
            set => SetField(newValue: value, propertyName: nameof(DatabaseFolder));
        }

        /// <summary>
        /// The name of the database server running on the database server.
        /// </summary>
        [Field("DatabaseInstance")]
        public string DatabaseInstance
        {
            get => GetField(nameof(DatabaseInstance));
            set => SetField(newValue: value, propertyName: nameof(DatabaseInstance));
        }

        /// <summary>
        /// The name of the Archiver's database.
        /// </summary>
        [Field("DatabaseName")]
        public string DatabaseName
        {
            get => GetField(nameof(DatabaseName));
            set => SetField(newValue: value, propertyName: nameof(DatabaseName));
        }

        /// <summary>
        /// The password for the SQL database server authentication.
        /// </summary>
        [Field("DatabasePassword")]
        public string DatabasePassword
        {
            // The password is kept in the field store like every other field, and it goes into the
            // entity's fields whenever it is set.
            get => GetField(nameof(DatabasePassword));
            set => SetField(newValue: value, propertyName: nameof(DatabasePassword));
        }

        /// <summary>
        /// The user for the SQL database server authentication.
        /// </summary>
        [Field("DatabaseUser")]
        public string DatabaseUser
        {
            get => GetField(nameof(DatabaseUser));
            set => SetField(newValue: value, propertyName: nameof(DatabaseUser));
        }

        /// <summary>
        /// Indicates whether old backup files are deleted on disk full.
        /// </summary>
        [Field("DeleteOldBackupFilesOnDiskFull")]
        public bool DeleteOldBackupFilesOnDiskFull
        {
            get => GetField<bool>(nameof(DeleteOldBackupFilesOnDiskFull));
            set => SetField(value, nameof(DeleteOldBackupFilesOnDiskFull));
        }

        /// <summary>
        /// Indicates whether to enable automatic backup.
        /// </summary>
        [Field("EnableAutomaticBackup")]
        public bool EnableAutomaticBackup
        {
            get => GetField<bool>(nameof(EnableAutomaticBackup));
            set => SetField(value, nameof(EnableAutomaticBackup));
        }

        /// <summary>
        /// Indicates whether to enabling compression when backing-up the database
        /// </summary>
        [Field("EnableBackupCompression")]
        public bool EnableBackupCompression
        {
            get => GetField<bool>(nameof(EnableBackupCompression));
            set => SetField(value, nameof(EnableBackupCompression));
        }

        /// <summary>
        /// Indicates whether notification alerts related to the database disk IO limit are enabled.
        /// </summary>
        [Field("NotificationsDatabaseUsage")]
        public bool NotificationsDatabaseUsage
        {
            get => GetField<bool>(nameof(NotificationsDatabaseUsage));
            set => SetField(value, nameof(NotificationsDatabaseUsage));
        }

        /// <summary>
        /// Send notifications when the disk IO reaches or exceeds this threshold (as percentage).
        /// </summary>
        [Field("NotificationsDatabaseUsageAsPercentage")]
        public int NotificationsDatabaseUsageAsPercentage
        {
            // The percentage is stored unchecked; values outside 0 to 100 are passed to the server
            // as they are.
            get => GetField<int>(nameof(NotificationsDatabaseUsageAsPercentage));
            set => SetField(value, nameof(NotificationsDatabaseUsageAsPercentage));
        }

        /// <summary>
        /// Indicates whether notification alerts related to the Archiver disk space limit are enabled.
        /// </summary>
        [Field("NotificationsDiskSpace")]
        public bool NotificationsDiskSpace
        {
            get => GetField<bool>(nameof(NotificationsDiskSpace));
            set => SetField(value, nameof(NotificationsDiskSpace));
        }

        /// <summary>
        /// Indicates whether to send notifications only when the limit is reached.
        /// </summary>
        [Field("NotificationsOnlyWhenLimitIsReached")]
        public bool NotificationsOnlyWhenLimitIsReached
        {
            get => GetField<bool>(nameof(NotificationsOnlyWhenLimitIsReached));
            set => SetField(value, nameof(NotificationsOnlyWhenLimitIsReached));
        }

        /// <summary>
        /// Send notifications when the available disk space on the Archiver server reaches or falls below this threshold (in GB).
        /// </summary>
        [Field("NotificationsRemainingGb")]
        public int NotificationsRemainingGb
        {
            // The threshold is stored as whole gigabytes.
            get => GetField<int>(nameof(NotificationsRemainingGb));
            set => SetField(value, nameof(NotificationsRemainingGb));
        }

        /// <summary>
        /// The network port used to stream media from the Archiver.
        /// </summary>
        [Field("RtspPort")]
        public int RtspPort
        {
            // Port values are stored unchecked; the range 0 to 65535 is not enforced here.
            get => GetField<int>(nameof(RtspPort));
            set => SetField(value, nameof(RtspPort));
        }

        /// <summary>
        /// The network port used to control units connected to the Archiver.
        /// </summary>
        [Field("RtspPortUnitControl")]
        public int RtspPortUnitControl
        {
            // This is a separate field from RtspPort, so the two ports are read and written
            // independently.
            get => GetField<int>(nameof(RtspPortUnitControl));
            set => SetField(value, nameof(RtspPortUnitControl));
        }

        /// <summary>
        /// The network TCP port that enables you to interact with the system at runtime (using the Teletype Network, or telnet, protocol).
        /// </summary>
        [Field("TelnetPort")]
        public int TelnetPort
        {
            // The telnet port is stored unchecked, like the other ports.
            get => GetField<int>(nameof(TelnetPort));
            set => SetField(value, nameof(TelnetPort));
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets a field object related to archive stats.
        /// </summary>
        /// <returns>Field object of ArchiverStats</returns>
        public Task<IFieldObject> GetArchiverStatsAsync() => GetDataRelationAsync<FieldObject, IFieldObject>("ArchiverStats");

        /// <summary>
        /// Creates a new database.
        /// </summary>
        /// <param name="value">The database creation info.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>The reponse of the transaction.</returns>
        public Task<IRestResponse> CreateDatabaseAsync(IDatabaseCreateInfo value, System.Threading.CancellationToken? token = null)
            => ExecuteRequestTransactionAsync("CreateDatabase", "POST", value.ToJson(), (response) =>
                Task.FromResult(response), token);

        /// <summary>
        /// Creates a database backup in a folder.
        /// </summary>
        /// <param name="folder">The destination folder.</param>
        /// <param name="enableCompression">Whether the backup should be compressed or not.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>The reponse of the transaction.</returns>
        public Task<IRestResponse> CreateDatabaseBackupAsync(string folder, bool? enableCompression, System.Threading.CancellationToken? token = null)
        {
            // The request body holds Folder and, when given, EnableCompression.
            var parameters = new FieldObject();
            // Folder is sent exactly as passed; this method does not check it for null or empty.
            parameters.SetField("Folder", folder);

            // EnableCompression is added only when the caller passes a value; with null the key is
            // left out of the request.
            if (enableCompression.HasValue)
            {
                // Leaving the key out differs from sending false, so a null argument must not be
                // turned into false here.
                parameters.SetField("EnableCompression", enableCompression);
            }

            // The callback passes the raw response through unchanged, so callers must inspect its
            // status themselves; unlike GetDriveGroupsAsync, nothing is thrown on a non-200
            // status.
            return ExecuteRequestTransactionAsync("CreateDatabaseBackup", "POST", parameters.ToJson(), (response) =>
                Task.FromResult(response), token);
        }

        /// <summary>
        /// Deletes the database.
        /// </summary>
        /// <param name="token">The cancellation token.</param>
        /// <returns>The reponse of the transaction.</returns>
        public Task<IRestResponse> DeleteDatabaseAsync(System.Threading.CancellationToken? token = null)
            => ExecuteRequestTransactionAsync("DeleteDatabase", "POST", null, (response) =>
                Task.FromResult(response), token);

        /// <summary>
        /// Gets a <see cref="IFieldObject"/> collection describing the drive groups.
        /// </summary>
        /// <returns>A task with field object collection.</returns>
        public Task<List<IFieldObject>> GetDriveGroupsAsync()
            => ExecuteRequestTransactionAsync("DriveGroups", "GET", null, (response) =>
            {
                // Only 200 counts as success here; any other status, including other 2xx codes,
                // reaches the throw below.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var result = new List<IFieldObject>();
                    var driveGroups = response.GetList();
                    // A non-200 status is turned into a RestResponseException below, so callers
                    // never receive a partial or empty list for a failed request.
                    driveGroups.ForEach(x =>
                    {
                        // Each drive group gets its own FieldObject so later changes to one entry
                        // never affect another.
                        var fieldObject = new FieldObject();
                        fieldObject.LoadFields(x);
                        result.Add(fieldObject);
                    });

                    return Task.FromResult(result);
                }

                // The thrown response carries only the status code and false; the body returned by
                // the server is not passed on to the caller.
                throw new Connection.RestResponseException(new Connection.RestResponse(response.StatusCode, false));
            });


        /// <summary>
        /// Restores the database from a backup file.
        /// </summary>
        /// <param name="file">The backup file to restore.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>The reponse of the transaction.</returns>
        public Task<IRestResponse> RestoreDatabaseBackupAsync(string file, System.Threading.CancellationToken? token = null)
        {
            // The request body holds the single key File, naming the backup to restore.
            var parameters = new FieldObject();
            parameters.SetField("File", file);

            // As with the other database calls, the response comes back as is and a failure status
            // does not raise an exception here.
            return ExecuteRequestTransactionAsync("RestoreDatabaseBackup", "POST", parameters.ToJson(), (response) =>
                Task.FromResult(response), token);
        }

        /// <summary>
        /// Sets the database.
        /// </summary>
        /// <param name="value">The database info.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>The reponse of the transaction.</returns>
        public Task<IRestResponse> SetDatabaseAsync(IDatabaseInfo value, System.Threading.CancellationToken? token = null)
            => ExecuteRequestTransactionAsync("SetDatabase", "POST", value.ToJson(), (response) =>
                Task.FromResult(response), token);

        /// <summary>
        /// Upgrades the database.
        /// </summary>
        /// <param name="token">The cancellation token.</param>
        /// <returns>The reponse of the transaction.</returns>
        public Task<IRestResponse> UpgradeDatabaseAsync(System.Threading.CancellationToken? token = null)
            => ExecuteRequestTransactionAsync("UpgradeDatabase", "POST", null, (response) =>
                Task.FromResult(response), token);
        #endregion
    }
}
