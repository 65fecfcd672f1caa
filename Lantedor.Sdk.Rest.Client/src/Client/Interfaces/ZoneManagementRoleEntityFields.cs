/*
 * Adds two field name constants, for history keeping and log retention days, to those inherited
 * from RoleEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class ZoneManagementRoleEntityFields : RoleEntityFields
    {
        #region Fields
        public const string KeepHistoryField = "KeepHistory";

        public const string LogRetentionDaysField = "LogRetentionDays";
        #endregion
    }
}
