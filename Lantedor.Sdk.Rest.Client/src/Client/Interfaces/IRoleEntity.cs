using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest Role Entity interface.
    /// </summary>
    public interface IRoleEntity : IEntity
    {
        #region Properties
        /// <summary>
        /// Property's url prefixes.
        /// </summary>
        [Field("ApiUrlPrefixes")]
        IList<string> ApiUrlPrefixes { get; set; }

        /// <summary>
        /// Property's AutomaticBackupFileCount.
        /// </summary>
        [Field("AutomaticBackupFileCount")]
        int AutomaticBackupFileCount { get; set; }

        /// <summary>
        /// Property's AutomaticBackupFrequency.
        /// </summary>
        [Field("AutomaticBackupFrequency")]
        string AutomaticBackupFrequency { get; set; }

        /// <summary>
        /// Property's AutomaticBackupTime.
        /// </summary>
        [Field("AutomaticBackupTime")]
        TimeSpan AutomaticBackupTime { get; set; }

        /// <summary>
        /// Property's BackupFolder.
        /// </summary>
        [Field("BackupFolder")]
        string BackupFolder { get; set; }

        /// <summary>
        /// Property's DatabaseFolder.
        /// </summary>
        [Field("DatabaseFolder")]
        string DatabaseFolder { get; set; }

        /// <summary>
        /// Property's DatabaseInstance.
        /// </summary>
        [Field("DatabaseInstance")]
        string DatabaseInstance { get; set; }

        /// <summary>
        /// Property's DatabaseName.
        /// </summary>
        [Field("DatabaseName")]
        string DatabaseName { get; set; }

        /// <summary>
        /// Property's Disabled.
        /// </summary>
        [Field("Disabled")]
        bool Disabled { get; set; }

        /// <summary>
        /// Property's EnableAutomaticBackupS.
        /// </summary>
        [Field("EnableAutomaticBackup")]
        bool EnableAutomaticBackup { get; set; }

        /// <summary>
        /// Property's EnableBackupCompression.
        /// </summary>
        [Field("EnableBackupCompression")]
        bool EnableBackupCompression { get; set; }

        /// <summary>
        /// Property's EncryptDatabaseConnection.
        /// </summary>
        [Field("EncryptDatabaseConnection")]
        bool EncryptDatabaseConnection { get; set; }

        /// <summary>
        /// Property's EnforceDatabaseServerCertificate.
        /// </summary>
        [Field("EnforceDatabaseServerCertificate")]
        bool EnforceDatabaseServerCertificate { get; set; }

        /// <summary>
        /// Property's ForceExecutionByPriority.
        /// </summary>
        [Field("ForceExecutionByPriority")]
        bool ForceExecutionByPriority { get; set; }

        /// <summary>
        /// Property's Group.
        /// </summary>
        [Field("Group")]
        string Group { get; set; }

        /// <summary>
        /// Property's NotificationsDatabaseUsage.
        /// </summary>
        [Field("NotificationsDatabaseUsage")]
        bool NotificationsDatabaseUsage { get; set; }

        /// <summary>
        /// Property's NotificationsDatabaseUsageAsPercentage.
        /// </summary>
        [Field("NotificationsDatabaseUsageAsPercentage")]
        int NotificationsDatabaseUsageAsPercentage { get; set; }

        /// <summary>
        /// Property's NotificationsDiskSpace.
        /// </summary>
        [Field("NotificationsDiskSpace")]
        bool NotificationsDiskSpace { get; set; }

        /// <summary>
        /// Property's NotificationsRemainingGb.
        /// </summary>
        [Field("NotificationsRemainingGb")]
        int NotificationsRemainingGb { get; set; }

        /// <summary>
        /// Property's NotifyOnlyWhenLimitIsReached.
        /// </summary>
        [Field("NotifyOnlyWhenLimitIsReached")] 
        bool NotifyOnlyWhenLimitIsReached { get; set; }

        /// <summary>
        /// Property's OverriddenLoadingStrategy.
        /// </summary>
        [Field("OverriddenLoadingStrategy")]
        string OverriddenLoadingStrategy { get; set; }

        /// <summary>
        /// Property's RoleSubType.
        /// </summary>
        [Field("RoleSubType")] 
        Guid RoleSubType { get; set; }

        /// <summary>
        /// Property's RoleTypeId.
        /// </summary>
        [Field("RoleTypeId")]
        Guid RoleTypeId { get; set; }

        /// <summary>
        /// Property's Server.
        /// </summary>
        [Field("Server")]
        [FieldValidFlags(16777216u)]
        Guid Server { get; set; }

        /// <summary>
        /// Property's SpecificXml.
        /// </summary>
        [Field("SpecificXml")]
        [FieldValidFlags(2u)]
        string SpecificXml { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Retrieves a list of Agent entities asynchronously.
        /// </summary>
        /// <param name="query">Optional; Query using specific fields or validflags</param>
        /// <returns></returns>
        Task<ObservableCollection<IEntity>> GetAgentsAsync(IQueryFilter query = null);

        /// <summary>
        /// Create database of role.
        /// </summary>
        /// <param name="value"><see cref="IDatabaseCreateInfo"/></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<IRestResponse> CreateDatabaseAsync(IDatabaseCreateInfo value, CancellationToken? token = null);

        /// <summary>
        /// Create a backup of the role database.
        /// </summary>
        /// <param name="folder">The folder where the backup will be created.If not specified, the backup will be created in the default folder.</param>
        /// <param name="enableCompression">Indicate to compress the backup file.</param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<IRestResponse> CreateDatabaseBackupAsync(string folder, bool? enableCompression, CancellationToken? token = null);

        /// <summary>
        /// Retrieves the database's status for the role.
        /// </summary>
        /// <returns><see cref="IRoleDatabaseStatus"/> A role database status object</returns>
        Task<IFieldObject> GetRoleDatabaseStatusAsync();

        /// <summary>
        /// Delete database of role.
        /// </summary>
        /// <returns></returns>
        Task<IRestResponse> DeleteDatabaseAsync(CancellationToken? token = null);

        /// <summary>
        /// Retrieves a list of entities asynchronously.
        /// </summary>
        /// <param name="query">Optional; Query using specific fields or validflags.</param>
        /// <returns></returns>
        Task<ObservableCollection<IEntity>> GetOwnershipEntitiesAsync(IQueryFilter query = null);

        /// <summary>
        /// Restore the database from a backup file.
        /// </summary>
        /// <param name="file">The backup file to restore.</param>
        /// <returns></returns>
        Task<IRestResponse> RestoreDatabaseBackupAsync(string file, CancellationToken? token = null);

        /// <summary>
        /// Retrieves a list of entities asynchronously.
        /// </summary>
        /// <returns></returns>
        [FieldValidFlags(128u)]
        Task<ObservableCollection<IRoleServer>> GetRoleServersAsync();

        /// <summary>
        /// Delete a secure data from its identifier.
        /// </summary>
        /// <param name="id">The id of the secure data.</param>
        /// <returns></returns>
        Task<IRestResponse> DeleteSecureDataAsync(string id);

        /// <summary>
        /// Gets a secure data from its identifier.
        /// </summary>
        /// <param name="id">The id of the secure data.</param>
        /// <returns><see cref="ISecureData"/></returns>
        Task<ISecureData> GetSecureDataAsync(string id);

        /// <summary>
        /// Adds a secure data.
        /// </summary>
        /// <param name="id">The id of the secure data.</param>
        /// <param name="value">The secure data.</param>
        /// <returns></returns>
        Task<ISecureData> AddSecureDataAsync(string id, ISecureData value);

        /// <summary>
        /// Set database of role.
        /// </summary>
        /// <param name="value"><see cref="IDatabaseInfo"/></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<IRestResponse> SetDatabaseAsync(IDatabaseInfo value, CancellationToken? token = null);

        /// <summary>
        /// Upgrade database schema of role.
        /// </summary>
        /// <returns></returns>
        Task<IRestResponse> UpgradeDatabaseAsync(CancellationToken? token = null);

        /// <summary>
        /// Send a new role diagnostic entry.
        /// </summary>
        /// <param name="context">The source component that emitted this alert.</param>
        /// <param name="message">The message of the alert.</param>
        /// <param name="details">Additional information relating to the alert.</param>
        /// <param name="isWarning">Flag to indicate of the alert is an error or just informational.</param>
        /// <returns></returns>
        Task<IRestResponse> SendDiagnosticAsync(string context, string message, string details, bool isWarning);

        /// <summary>
        /// Send a new role diagnostic entry.
        /// </summary>
        /// <param name="context">The source component that emitted this alert.</param>
        /// <param name="message">The message of the alert.</param>
        /// <param name="details">Additional information relating to the alert.</param>
        /// <param name="diagnosticResult">The diagnostic entry's result. Possible values are Unknown, OK, Warning, Error or Message.</param>
        /// <returns></returns>
        Task<IRestResponse> SendDiagnosticAsync(string context, string message, string details, string diagnosticResult);
        #endregion
    }
}
