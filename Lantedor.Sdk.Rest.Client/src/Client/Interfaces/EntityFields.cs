/*
 * Holds the general property names shared by entities as string constants; many classes here
 * derive from it directly or through LocatableEntityFields, DeviceEntityFields or
 * ContentFileEntityFields, and reach every name through their own class name. Each value is the
 * constant's name without the Field suffix, so IdField holds "Id". Since these are const strings,
 * C# copies their values into any assembly that uses them when it compiles, so a changed value
 * only reaches that code once it is rebuilt.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// The class is neither static nor sealed, which lets the other classes inherit its constants;
    /// constants are implicitly static, so no instance is needed.
    /// </summary>
    public class EntityFields
    {
        public const string CanDiagnoseField = "CanDiagnose";
        public const string CreationTimeField = "CreationTime";
        public const string CustomIconIdField = "CustomIconId";
        public const string DefaultPartitionField = "DefaultPartition";
        public const string DescriptionField = "Description";
        /// <summary>
        /// "EffectiveCreationTime" is a separate name from "CreationTime".
        /// </summary>
        public const string EffectiveCreationTimeField = "EffectiveCreationTime";
        public const string EntityTypeField = "EntityType";
        public const string FederationLogicalParentField = "FederationLogicalParent";
        public const string HiddenFromUIField = "HiddenFromUI";
        public const string IdField = "Id";
        public const string IsCopyConfigSupportedField = "IsCopyConfigSupported";
        public const string IsDeletableField = "IsDeletable";
        public const string IsFederatedField = "IsFederated";
        public const string IsImportedFromExternalSystemField = "IsImportedFromExternalSystem";
        public const string IsLogicalEntityField = "IsLogicalEntity";
        public const string IsOwnedByPluginField = "IsOwnedByPlugin";
        public const string IsReadOnlyField = "IsReadOnly";
        public const string IsSynchronizedFromPluginField = "IsSynchronizedFromPlugin";
        public const string IsSynchronizingField = "IsSynchronizing";
        public const string IsVirtualChildField = "IsVirtualChild";
        /// <summary>
        /// LocalName, Name and OriginalName are three distinct keys.
        /// </summary>
        public const string LocalNameField = "LocalName";
        /// <summary>
        /// LogicalId, Id and OriginalId are separate names.
        /// </summary>
        public const string LogicalIdField = "LogicalId";
        /// <summary>
        /// The three Maintenance names form one group, each its own string.
        /// </summary>
        public const string MaintenanceField = "Maintenance";
        public const string MaintenanceEndTimeField = "MaintenanceEndTime";
        public const string MaintenanceReasonField = "MaintenanceReason";
        public const string MaxNameLengthField = "MaxNameLength";
        public const string NameField = "Name";
        public const string NameDependsOnOtherEntityField = "NameDependsOnOtherEntity";
        public const string NetworkParentField = "NetworkParent";
        public const string OriginalDirectoryField = "OriginalDirectory";
        public const string OriginalIdField = "OriginalId";
        public const string OriginalNameField = "OriginalName";
        /// <summary>
        /// The four OwnerMaster names differ only in their tails.
        /// </summary>
        public const string OwnerMasterApplicationField = "OwnerMasterApplication";
        public const string OwnerMasterRoleField = "OwnerMasterRole";
        public const string OwnerMasterRoleTypeField = "OwnerMasterRoleType";
        public const string OwnerMasterRoleTypeIdField = "OwnerMasterRoleTypeId";
        public const string RunningStateField = "RunningState";
        /// <summary>
        /// Shared and SharedOverride are two separate names.
        /// </summary>
        public const string SharedField = "Shared";
        public const string SharedOverrideField = "SharedOverride";
        public const string SupportsMembershipField = "SupportsMembership";
        /// <summary>
        /// "Synchronised" is spelled with an s, unlike IsSynchronizing and
        /// IsSynchronizedFromPlugin; the value keeps that spelling exactly.
        /// </summary>
        public const string SynchronisedField = "Synchronised";
    }
}
