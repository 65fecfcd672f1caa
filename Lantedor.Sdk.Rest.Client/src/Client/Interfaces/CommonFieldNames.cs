/*
 * Collects, as string constants, field names that more than one kind of record uses, so code that
 * reads or writes those fields can share one spelling. The class has no state or methods. Because
 * the members are const, each caller embeds the string at compile time and must be rebuilt if a
 * value changes.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Field names shared by entities, health events and event records. Each constant is the wire name of the field.
    /// </summary>
    public static class CommonFieldNames
    {
        /// <summary>
        /// Each value equals its identifier, and the constants are kept in alphabetical order.
        /// </summary>
        public const string Areas = "Areas";
        public const string CanDiagnose = "CanDiagnose";
        public const string CreationTime = "CreationTime";
        public const string CustomEventId = "CustomEventId";
        public const string CustomEventName = "CustomEventName";
        public const string CustomIconId = "CustomIconId";
        public const string DefaultPartition = "DefaultPartition";
        public const string Description = "Description";
        public const string Details = "Details";
        public const string EffectiveCreationTime = "EffectiveCreationTime";
        public const string EndTime = "EndTime";
        public const string EntityType = "EntityType";
        public const string EventType = "EventType";
        public const string FederationLogicalParent = "FederationLogicalParent";
        public const string Group = "Group";
        /// <summary>
        /// Guid and Id are separate names; neither stands in for the other.
        /// </summary>
        public const string Guid = "Guid";
        public const string HealthEventType = "HealthEventType";
        public const string HiddenFromUI = "HiddenFromUI";
        public const string Id = "Id";
        public const string IsCopyConfigSupported = "IsCopyConfigSupported";
        public const string IsDeletable = "IsDeletable";
        public const string IsFederated = "IsFederated";
        public const string IsImportedFromExternalSystem = "IsImportedFromExternalSystem";
        public const string IsLogicalEntity = "IsLogicalEntity";
        public const string IsOwnedByPlugin = "IsOwnedByPlugin";
        public const string IsReadOnly = "IsReadOnly";
        public const string IsSynchronizedFromPlugin = "IsSynchronizedFromPlugin";
        public const string IsSynchronizing = "IsSynchronizing";
        public const string IsVirtualChild = "IsVirtualChild";
        public const string LocalName = "LocalName";
        public const string LogicalId = "LogicalId";
        public const string Maintenance = "Maintenance";
        public const string MaintenanceEndTime = "MaintenanceEndTime";
        public const string MaintenanceReason = "MaintenanceReason";
        public const string MaxNameLength = "MaxNameLength";
        public const string Message = "Message";
        public const string Name = "Name";
        public const string NameDependsOnOtherEntity = "NameDependsOnOtherEntity";
        public const string NetworkParent = "NetworkParent";
        public const string ObserverGuid = "ObserverGuid";
        public const string ObserverServerName = "ObserverServerName";
        public const string ObserverSourceType = "ObserverSourceType";
        /// <summary>
        /// The Original names are fields of their own, not aliases of Id or Name.
        /// </summary>
        public const string OriginalDirectory = "OriginalDirectory";
        public const string OriginalId = "OriginalId";
        public const string OriginalName = "OriginalName";
        /// <summary>
        /// The four OwnerMaster names are separate fields; OwnerMasterRoleType and
        /// OwnerMasterRoleTypeId differ only by the Id suffix.
        /// </summary>
        public const string OwnerMasterApplication = "OwnerMasterApplication";
        public const string OwnerMasterRole = "OwnerMasterRole";
        public const string OwnerMasterRoleType = "OwnerMasterRoleType";
        public const string OwnerMasterRoleTypeId = "OwnerMasterRoleTypeId";
        public const string Reason = "Reason";
        /// <summary>
        /// ResourceID ends in upper-case ID, unlike Id and LogicalId, and the value keeps that
        /// casing, so a case-sensitive match needs this exact spelling.
        /// </summary>
        public const string ResourceID = "ResourceID";
        public const string ResourceType = "ResourceType";
        public const string Result = "Result";
        public const string RunningState = "RunningState";
        public const string Shared = "Shared";
        public const string SharedOverride = "SharedOverride";
        public const string SupportsMembership = "SupportsMembership";
        /// <summary>
        /// Synchronised is spelled with an s, unlike IsSynchronizedFromPlugin and IsSynchronizing;
        /// the strings differ, so this field must be named with exactly this spelling.
        /// </summary>
        public const string Synchronised = "Synchronised";
        public const string Timestamp = "Timestamp";
        /// <summary>
        /// Timezone is written with a lower-case z, so it does not match a TimeZone spelling in a
        /// case-sensitive comparison.
        /// </summary>
        public const string Timezone = "Timezone";
    }
}
