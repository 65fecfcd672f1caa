namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{

    /// <summary>
    /// Holds field name constants for the access manager role. Each string must match its
    /// IAccessManagerRole property name exactly, because it is used as the key for that field.
    /// </summary>
    public class AccessManagerRoleEntityFields : RoleEntityFields
    {
        /// <summary>
        /// Field name <see cref="IAccessManagerRole.ActivateGlobalAntiPassback"/>.
        /// </summary>
        public const string ActivateGlobalAntiPassbackField = "ActivateGlobalAntiPassback";

        /// <summary>
        /// Field name <see cref="IAccessManagerRole.ActivatePeerToPeer"/>.
        /// </summary>
        public const string ActivatePeerToPeerField = "ActivatePeerToPeer";

        /// <summary>
        /// Field name <see cref="IAccessManagerRole.KeepHistory"/>.
        /// </summary>
        public const string KeepHistoryField = "KeepHistory";

        /// <summary>
        /// Field name <see cref="IAccessManagerRole.LogRetentionDays"/>.
        /// </summary>
        public const string LogRetentionDaysField = "LogRetentionDays";



    }
}
