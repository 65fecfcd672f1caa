/*
 * Provides the role field names as public string constants. They extend the set inherited from
 * EntityFields, and PluginRoleEntityFields inherits them in turn, so code can name a role field
 * through either class without repeating the literal.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Role field names, added to those from EntityFields. Each string must match its IRoleEntity
    /// property name exactly, because it is used as the key for that field.
    /// </summary>
    public class RoleEntityFields : EntityFields
    {
        /// <summary>
        /// Each value equals its constant's name minus the Field suffix, e.g. ServerField holds
        /// "Server", and the list is in alphabetical order; a new entry should keep both patterns.
        /// </summary>
        public const string ApiUrlPrefixesField = "ApiUrlPrefixes";
        public const string AutomaticBackupFileCountField = "AutomaticBackupFileCount";
        public const string AutomaticBackupFrequencyField = "AutomaticBackupFrequency";
        public const string AutomaticBackupTimeField = "AutomaticBackupTime";
        public const string BackupFolderField = "BackupFolder";
        public const string DatabaseFolderField = "DatabaseFolder";
        public const string DatabaseInstanceField = "DatabaseInstance";
        public const string DatabaseNameField = "DatabaseName";
        public const string DisabledField = "Disabled";
        public const string EnableAutomaticBackupField = "EnableAutomaticBackup";
        public const string EnableBackupCompressionField = "EnableBackupCompression";
        public const string EncryptDatabaseConnectionField = "EncryptDatabaseConnection";
        public const string EnforceDatabaseServerCertificateField = "EnforceDatabaseServerCertificate";
        public const string ForceExecutionByPriorityField = "ForceExecutionByPriority";
        public const string GroupField = "Group";
        public const string NotificationsDatabaseUsageField = "NotificationsDatabaseUsage";
        public const string NotificationsDatabaseUsageAsPercentageField = "NotificationsDatabaseUsageAsPercentage";
        public const string NotificationsDiskSpaceField = "NotificationsDiskSpace";
        public const string NotificationsRemainingGbField = "NotificationsRemainingGb";
        public const string NotifyOnlyWhenLimitIsReachedField = "NotifyOnlyWhenLimitIsReached";
        public const string OverriddenLoadingStrategyField = "OverriddenLoadingStrategy";
        public const string RoleSubTypeField = "RoleSubType";
        public const string RoleTypeIdField = "RoleTypeId";
        public const string ServerField = "Server";
        /// <summary>
        /// Public const values are copied at compile time into every assembly that uses them, so a
        /// changed string reaches those assemblies only once they are rebuilt.
        /// </summary>
        public const string SpecificXmlField = "SpecificXml";
    }
}
