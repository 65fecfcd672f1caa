using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Standard.Client.Model;

using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// This is a connected entity. The entity is updated is its data is changed on the server.
    /// If the user changes a value of the entity without calling update or going out of scope the user changes are lost
    /// </summary>
    [EntityType("None", typeof(IEntity), typeof(Entity))]
    public class Entity : RestObject, IEntity
    {
        /// <summary>
        /// Validity flags of the cardholder and group data groups, for FieldValidFlags arguments.
        /// </summary>
        public static class EntityValidFlags
        {
            public const uint Properties = 0x1u;
            public const uint Picture = 0x2u;
            public const uint Listing = 0x4u;
            public const uint Accesses = 0x8u;
            public const uint Credentials = 0x10u;
            public const uint Flags = 0x20u;
        }

        /// <summary>
        /// Describes an event generated on the video server.
        /// </summary>
        public class HealthEvent : FieldObject, IHealthEvent
        {
            /// <summary>
            /// Gets or sets the health event type.
            /// </summary>
            /// <value>
            /// The health event type.
            /// </value>
            [Field(CommonFieldNames.HealthEventType)]
            public string HealthEventType { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Timestamp in UTC the event was triggered on the device.
            /// </summary>
            /// <value>
            /// The timestamp.
            /// </value>
            [Field(CommonFieldNames.Timestamp)]
            public DateTime Timestamp { get => GetField<DateTime>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the description.
            /// </summary>
            /// <value>
            /// The description.
            /// </value>
            [Field(CommonFieldNames.Description)]
            public string Description { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the timezone.
            /// </summary>
            /// <value>
            /// The timezone.
            /// </value>
            [Field(CommonFieldNames.Timezone)]
            public string Timezone { get => GetField(); set => SetField(value); }

            /// <summary>
            /// The Guid of the entity originating the event.
            /// </summary>
            [Field(CommonFieldNames.ObserverGuid)]
            public Guid ObserverGuid { get => GetField<Guid>(); set => SetField(value); }

            /// <summary>
            /// The source type of the entity originating the event.
            /// </summary>
            [Field(CommonFieldNames.ObserverSourceType)]
            public string ObserverSourceType { get => GetField(); set => SetField(value); }

            /// <summary>
            /// The server of the entity originating the event.
            /// </summary>
            [Field(CommonFieldNames.ObserverServerName)]
            public string ObserverServerName { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Fills the fields with initial values.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(CommonFieldNames.HealthEventType, (JToken)"");
                // Initial values are type defaults: DateTime.MinValue and Guid.Empty mean "not
                // set" for Timestamp and ObserverGuid.
                SetField(CommonFieldNames.Timestamp, (JToken)DateTime.MinValue);
                SetField(CommonFieldNames.Description, (JToken)"");
                SetField(CommonFieldNames.Timezone, (JToken)"");
                SetField(CommonFieldNames.ObserverGuid, (JToken)Guid.Empty);
                SetField(CommonFieldNames.ObserverSourceType, (JToken)"");
                SetField(CommonFieldNames.ObserverServerName, (JToken)"");
            }
        }

        /// <summary>
        /// A data structure that describes an area and its hierarchical parents.
        /// </summary>
        public class EntityNode : FieldObject, IEntityNode
        {
            /// <summary>
            /// Gets or sets the entity node id.
            /// </summary>
            /// <value>
            /// The entity node id.
            /// </value>
            [Field(CommonFieldNames.Id)]
            public Guid Id { get => GetField<Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            [Field(CommonFieldNames.Name)]
            public string Name { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the entity type.
            /// </summary>
            /// <value>
            /// The entity type.
            /// </value>
            [Field(CommonFieldNames.EntityType)]
            public string EntityType { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the areas.
            /// </summary>
            /// <value>
            /// The areas.
            /// </value>
            [Field(CommonFieldNames.Areas)]
            public IList<IEntityNode> Areas { get => GetFieldObjectArray<EntityNode, IEntityNode>(); set => SetFieldArray(value); }

            /// <summary>
            /// Fills the fields with initial values.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(CommonFieldNames.Id, (JToken)Guid.Empty);
                SetField(CommonFieldNames.Name, (JToken)"");
                SetField(CommonFieldNames.EntityType, (JToken)"");
                // Areas starts as an empty list so walking the parent chain ends at this node
                // instead of hitting a missing field.
                SetFieldArray<IEntityNode>(CommonFieldNames.Areas, new List<IEntityNode>());
            }
        }

        public class FileCacheItem : FieldObject, IFileCacheItem
        {
            /// <summary>
            /// Gets or sets the data.
            /// </summary>
            [Field(nameof(IFileCacheItem.Data))]
            public byte[] Data
            {
                get
                {
                    // Stored as Base64 text so binary data travels in JSON; an empty stored string
                    // decodes to an empty array, e.g. "" gives byte[0] and "AQI=" gives {1, 2}.
                    var serialized = GetField();
                    // A value that is not valid Base64 throws FormatException on read.
                    return Convert.FromBase64String(serialized);
                }
                set
                {
                    // A null array throws ArgumentNullException here; use an empty array for no
                    // data.
                    var serialized = Convert.ToBase64String(value);
                    SetField(serialized);
                }
            }

            /// <summary>
            /// Gets or sets the context.
            /// </summary>
            [Field(nameof(IFileCacheItem.Context))]
            public string Context { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the local file path.
            /// </summary>
            [Field(nameof(IFileCacheItem.LocalFilePath))]
            public string LocalFilePath { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the related entity GUID.
            /// </summary>
            [Field(nameof(IFileCacheItem.RelatedEntityGuid))]
            public System.Guid RelatedEntityGuid { get => GetField<System.Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the file GUID.
            /// </summary>
            [Field(nameof(IFileCacheItem.FileGuid))]
            public System.Guid FileGuid { get => GetField<System.Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the length of the file.
            /// </summary>
            [Field(nameof(IFileCacheItem.FileLength))]
            public System.Int64 FileLength { get => GetField<System.Int64>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the last access time UTC.
            /// </summary>
            [Field(nameof(IFileCacheItem.LastAccessTimeUtc))]
            public System.DateTime LastAccessTimeUtc { get => GetField<System.DateTime>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the extension.
            /// </summary>
            [Field(nameof(IFileCacheItem.Extension))]
            public string Extension { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Fills the fields with initial values.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Data starts as "" so reading it before any set yields an empty array instead of
                // failing to decode.
                SetField(nameof(IFileCacheItem.Data), (JToken)"");
                SetField(nameof(IFileCacheItem.Context), (JToken)"");
                SetField(nameof(IFileCacheItem.LocalFilePath), (JToken)"");
                SetField(nameof(IFileCacheItem.RelatedEntityGuid), (JToken)Guid.Empty);
                SetField(nameof(IFileCacheItem.FileGuid), (JToken)Guid.Empty);
                // FileLength starts as a JSON null, not 0; GetField<long> has to turn that null
                // into a value when it is read.
                SetField(nameof(IFileCacheItem.FileLength), null);
                SetField(nameof(IFileCacheItem.LastAccessTimeUtc), (JToken)DateTime.MinValue);
                SetField(nameof(IFileCacheItem.Extension), (JToken)"");
            }
        }

        public class Diagnostic : FieldObject, IDiagnostic
        {
            [Field(CommonFieldNames.Result)]
            public string Result { get => GetField(); set => SetField(value); }

            [Field(CommonFieldNames.Message)]
            public string Message { get => GetField(); set => SetField(value); }

            [Field(CommonFieldNames.Details)]
            public string Details { get => GetField(); set => SetField(value); }

            /// <summary>
            /// All three fields start as empty strings, so an unanswered diagnostic reads as blank
            /// instead of null.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(CommonFieldNames.Result, (JToken)"");
                SetField(CommonFieldNames.Message, (JToken)"");
                SetField(CommonFieldNames.Details, (JToken)"");
            }

        }

        public class CustomIcon : FieldObject, ICustomIcon
        {
            /// <summary>
            /// Gets or sets the GUID.
            /// </summary>
            /// <value>
            /// The GUID.
            /// </value>
            [Field("Guid")]
            public System.Guid GuidValue { get => GetField<System.Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the small icon (14 x 14) as a Base64 encoded string representing PNG image.
            /// </summary>
            /// <value>
            /// The icon data.
            /// </value>
            [Field(nameof(ICustomIcon.DataSmall))]
            public string DataSmall { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the large icon (28 x 28) as a Base64 encoded string representing PNG image.
            /// </summary>
            [Field(nameof(ICustomIcon.DataLarge))]
            public string DataLarge { get => GetField(); set => SetField(value); }

            public override void InitializeAllFields()
            {
                // The JSON key is "Guid" while the property is GuidValue; the attribute ties them
                // together, so renaming the property does not change the wire name.
                SetField("Guid", (JToken)System.Guid.Empty);
                SetField(nameof(ICustomIcon.DataSmall), (JToken)"");
                SetField(nameof(ICustomIcon.DataLarge), (JToken)"");
            }
        }

        public class CustomField : FieldObject, ICustomField
        {
            [Field(nameof(ICustomField.Id))]
            public System.Guid Id { get => GetField<System.Guid>(); set => SetField(value); }

            [Field(nameof(ICustomField.Name))]
            public string Name { get => GetField(); set => SetField(value); }

            [Field(nameof(ICustomField.Value))]
            public string Value { get => GetField(); set => SetField(value); }

            public override void InitializeAllFields()
            {
                SetField(nameof(ICustomField.Id), (JToken)Guid.Empty);
                SetField(nameof(ICustomField.Name), (JToken)"");
                SetField(nameof(ICustomField.Value), (JToken)"");
            }
        }

        /// <summary>
        /// EventInfo has no InitializeAllFields override; it is always filled from server JSON in
        /// GetSupportedEventsAsync.
        /// </summary>
        public class EventInfo : FieldObject
        {
            [Field(CommonFieldNames.EventType)]
            public string EventType { get => GetField(); set => SetField(value); }

            [Field(CommonFieldNames.ResourceType)]
            public string ResourceType { get => GetField(); set => SetField(value); }

            [Field(CommonFieldNames.ResourceID)]
            public int ResourceID { get => GetField<int>(); set => SetField(value); }

            [Field(CommonFieldNames.Group)]
            public string Group { get => GetField(); set => SetField(value); }

            [Field(CommonFieldNames.CustomEventId)]
            public int CustomEventId { get => GetField<int>(); set => SetField(value); }

            [Field(CommonFieldNames.CustomEventName)]
            public string CustomEventName { get => GetField(); set => SetField(value); }
        }
        /// <summary>
        /// Null until Load or LoadFrom(IEntity) runs; HasPrivilegesAsync then skips the cache.
        /// </summary>
        private SecurityCache _securityCache;
        /// <summary>
        ///     Tells whether the entity can be diagnosed. This flag is sent from the server.
        /// </summary>
        [Field(CommonFieldNames.CanDiagnose)]
        public bool CanDiagnose => GetField<bool>();

        /// <summary>
        /// This is the time that the object was created on the CFG database
        /// This is not the effective time of creation of the object since it may be an object properly created since it exists locally on the CFG and get manually out of the database
        /// To get the real creation time, use EffectiveCreationTime
        /// </summary>
        [Field(CommonFieldNames.CreationTime)]
        public DateTime CreationTime => GetField<DateTime>();

        /// <summary>
        /// This is the ID of the custom icon for the entity
        /// </summary>
        [Field(CommonFieldNames.CustomIconId)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public Guid CustomIconId => GetField<Guid>();

        /// <summary>
        /// This is the GUID of the default partition for created entities of this type
        /// </summary>
        [Field(CommonFieldNames.DefaultPartition)]
        public Guid DefaultPartition { get => GetField<Guid>(); set => SetField(value); }

        /// <summary>
        /// This is the description of the entity. It is meant to be informational.
        /// </summary>
        [Field(CommonFieldNames.Description)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public string Description { get => GetField(); set => SetField(value); }

        /// <summary>
        /// This is the time that this entity was created after the last item sync. (The Security Center time stamp associated with the last call to Item Sync). If no synchro point has been performed since the system reset the effective creation time will equal the Creation time.
        ///
        /// If this entity has not yet been synchronized than the value will be DateTime.MinValue.
        /// </summary>
        [Field(CommonFieldNames.EffectiveCreationTime)]
        public DateTime EffectiveCreationTime => GetField<DateTime>();

        /// <summary>
        /// This is the type of entity. The entity type will be extracted from the initialization object. This value is part of the entity configuration schema. There is a subtle difference with the VIC the EntityType is the VicSubType.
        ///
        /// To get this VIC entityType(VicType), you can use `GetTypeFromEntityType()`.
        ///
        /// You need to be authenticated first before calling GetTypeFromEntityType() since the server is holding the relationship EntityType to VicType.
        /// </summary>
        [Field(CommonFieldNames.EntityType)]
        public string EntityType { get => GetField(); set => SetField(value); }

        /// <summary>
        /// If the entity is logically duplicated on another Security Center system via the federation, this will be the guid of the parented SystemConfiguration
        /// If a query is performed on this entity type, the parented SystemConfigurations will be returned
        /// </summary>
        [Field(CommonFieldNames.FederationLogicalParent)]
        public Guid FederationLogicalParent => GetField<Guid>();

        /// <summary>
        /// This is the UI Hidden flag for the entity. Entities hidden from UI are not returned from queries
        /// </summary>
        [Field(CommonFieldNames.HiddenFromUI)]
        public bool HiddenFromUI { get => GetField<bool>(); set => SetField(value); }

        /// <summary>
        /// This is the server generated (reliable) id of the instance, regardless of where the entity is located.
        /// </summary>
        [Field(CommonFieldNames.Id)]
        public Guid Id => GetField<Guid>();

        /// <summary>
        /// Specifies whether this instance of  <see cref="Entity"/>  is configurable with Copy Config
        /// </summary>
        [Field(CommonFieldNames.IsCopyConfigSupported)]
        public bool IsCopyConfigSupported => GetField<bool>();

        /// <summary>
        /// This is the deletable flag of the instance. When set, this entity can be deleted by the user
        /// </summary>
        [Field(CommonFieldNames.IsDeletable)]
        public bool IsDeletable => GetField<bool>();

        /// <summary>
        /// This is the federated flag of the instance. When set, this entity is a federated entity from another system. It can exist logically on multiple systems with their own partial configuration
        /// </summary>
        [Field(CommonFieldNames.IsFederated)]
        public bool IsFederated => GetField<bool>();

        /// <summary>
        /// This flag is set to true if the entity is imported from an external system
        /// </summary>
        [Field(CommonFieldNames.IsImportedFromExternalSystem)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public bool IsImportedFromExternalSystem => GetField<bool>();

        /// <summary>
        /// This is the logical flag of the instance. When set, this entity is a system defined logical entity that can exist in multiple formats on multiple systems. It supports rights and memberships.
        /// </summary>
        [Field(CommonFieldNames.IsLogicalEntity)]
        public bool IsLogicalEntity => GetField<bool>();

        /// <summary>
        /// This flag is set to true if the entity is owned by a plugin
        /// </summary>
        [Field(CommonFieldNames.IsOwnedByPlugin)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public bool IsOwnedByPlugin => GetField<bool>();

        /// <summary>
        /// This flag is set to true if the entity is read-only
        /// </summary>
        [Field(CommonFieldNames.IsReadOnly)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public bool IsReadOnly => GetField<bool>();

        /// <summary>
        /// This property tells if an entity is considered as a shadow entity. This property will be set to true if the entity is the result of a synchronization from a plugin
        /// </summary>
        [Field(CommonFieldNames.IsSynchronizedFromPlugin)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public bool IsSynchronizedFromPlugin => GetField<bool>();

        /// <summary>
        /// This is used to tell the interface that the entity is currently being synchronized and cannot be edited
        /// </summary>
        [Field(CommonFieldNames.IsSynchronizing)]
        [FieldValidFlags(EntityFieldFlags.SyncEntityOnly)]
        public bool IsSynchronizing { get => GetField<bool>(); set => SetField(value); }

        /// <summary>
        /// This is the custom event flag of the instance. When set, this entity is a generated entity that is part of an actions on entity owner entity
        /// </summary>
        [Field(CommonFieldNames.IsVirtualChild)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public bool IsVirtualChild => GetField<bool>();

        /// <summary>
        /// This is the user initialized name of the entity
        /// </summary>
        [Field(CommonFieldNames.LocalName)]
        public string LocalName => GetField();

        /// <summary>
        /// This is the Security Center ID of the entity.  It is the same as the Guid if not deleted.
        /// </summary>
        [Field(CommonFieldNames.LogicalId)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public int? LogicalId { get => GetField<int?>(); set => SetField(value); }

        /// <summary>
        /// This is the maintenance flag
        /// </summary>
        [Field(CommonFieldNames.Maintenance)]
        [FieldValidFlags(EntityFieldFlags.MaintenanceEntityOnly)]
        public bool Maintenance { get => GetField<bool>(); set => SetField(value); }

        /// <summary>
        /// This is the end time of the maintenance
        /// </summary>
        [Field(CommonFieldNames.MaintenanceEndTime)]
        public DateTime MaintenanceEndTime => GetField<DateTime>();

        /// <summary>
        /// This is the maintenance reason
        /// </summary>
        [Field(CommonFieldNames.MaintenanceReason)]
        public string MaintenanceReason => GetField();

        /// <summary>
        /// This is the max name length for this entity
        /// </summary>
        [Field(CommonFieldNames.MaxNameLength)]
        public int MaxNameLength => GetField<int>();

        /// <summary>
        /// This is the user initialized name of the entity
        /// </summary>
        [Field(CommonFieldNames.Name)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public string Name { get => GetField(); set => SetField(value); }

        /// <summary>
        /// This is the name dependent on other entity
        /// </summary>
        [Field(CommonFieldNames.NameDependsOnOtherEntity)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public bool NameDependsOnOtherEntity => GetField<bool>();

        /// <summary>
        /// This is the guid of the entity that support group members such as Door and CardholderGroup
        /// </summary>
        [Field(CommonFieldNames.NetworkParent)]
        public Guid NetworkParent => GetField<Guid>();

        /// <summary>
        /// ONLY VALID FOR CudaSdk!! This is the original SM DirectoryName of the entity
        /// </summary>
        [Field(CommonFieldNames.OriginalDirectory)]
        public string OriginalDirectory { get => GetField(); set => SetField(value); }

        /// <summary>
        /// ONLY VALID FOR CudaSdk!! This is the original SM Guid of the entity
        /// </summary>
        [Field(CommonFieldNames.OriginalId)]
        public Guid OriginalId { get => GetField<Guid>(); set => SetField(value); }

        /// <summary>
        /// ONLY VALID FOR CudaSdk!! This is the original SM Name of the entity
        /// </summary>
        [Field(CommonFieldNames.OriginalName)]
        public string OriginalName { get => GetField(); set => SetField(value); }

        /// <summary>
        /// This is the guid of the owner master application
        /// </summary>
        [Field(CommonFieldNames.OwnerMasterApplication)]
        public Guid OwnerMasterApplication { get => GetField<Guid>(); set => SetField(value); }

        /// <summary>
        /// This is the guid of the owner master server
        /// </summary>
        [Field(CommonFieldNames.OwnerMasterRole)]
        public Guid OwnerMasterRole { get => GetField<Guid>(); set => SetField(value); }

        /// <summary>
        /// This is the name of the owner master role type
        /// </summary>
        [Field(CommonFieldNames.OwnerMasterRoleType)]
        public string OwnerMasterRoleType => GetField();

        /// <summary>
        /// This is the guid of the owner master role type
        /// </summary>
        [Field(CommonFieldNames.OwnerMasterRoleTypeId)]
        public Guid OwnerMasterRoleTypeId => GetField<Guid>();

        /// <summary>
        /// This is the current running state of the entity. The entity will be updated by the server each time this object change
        /// </summary>
        [Field(CommonFieldNames.RunningState)]
        [FieldValidFlags(EntityFieldFlags.RoleEntityOnly)]
        public string RunningState { get => GetField(); set => SetField(value); }

        /// <summary>
        /// This is the shared flag of the entity. When set, this entity is a shared entity
        /// </summary>
        [Field(CommonFieldNames.Shared)]
        public bool Shared { get => GetField<bool>(); set => SetField(value); }

        /// <summary>
        /// ONLY VALID FOR CudaSdk!! This makes the entity not shared at maintenance
        /// </summary>
        [Field(CommonFieldNames.SharedOverride)]
        public bool SharedOverride => GetField<bool>();

        /// <summary>
        /// This is the membership support flag of the entity.
        /// If the supportsMembership is true, the entity semantic will be inferred to a NodeEntity object.
        /// </summary>
        [Field(CommonFieldNames.SupportsMembership)]
        [FieldValidFlags(EntityFieldFlags.ConfigurationEntityOnly)]
        public bool SupportsMembership => GetField<bool>();

        /// <summary>
        /// ONLY VALID FOR CudaSdk!! This entity is synchronized with pluginService Sync
        /// </summary>
        [Field(CommonFieldNames.Synchronised)]
        public bool Synchronised => GetField<bool>();

        /// <summary>
        /// Relation calls need the entity path, which exists only after an Id field has been
        /// loaded.
        /// </summary>
        public override bool CanExecuteRelations => HasField(CommonFieldNames.Id);

        /// <summary>
        /// Exposed read-only so callers can inspect cached privileges but only this class inserts
        /// them.
        /// </summary>
        public IReadOnlySecurityCache SecurityCache => _securityCache;


        /// <summary>
        /// Initializes a new instance of the <see cref="Entity"/> class.
        /// </summary>
        public Entity() : base("v2/Entities")
        {
        }


        /// <summary>
        /// Initializes a new instance using the specified entity type.
        /// </summary>
        /// <param name="entityType"></param>
        public Entity(string entityType) : base("v2/Entities")
        {
            // Sets only the type; Id stays unset, so BaseUri remains the collection path and
            // CanExecuteRelations is false until fields with an id are loaded.
            EntityType = entityType;
        }

        /// <summary>
        /// Initializes a new instance from an entity instance
        /// </summary>
        public Entity(IEntity source)
            : base("v2/Entities")
        {
            // This calls the base LoadFrom directly, so _securityCache stays null for entities
            // built this way, and HasPrivilegesAsync always goes to the server for them.
            base.LoadFrom(source);
        }

        public override void Load(ISecurityCenterClient client, JObject config)
        {
            base.Load(client, config);
            // The security cache is rebuilt from the client on every load, so privilege answers
            // cached before a reload are not carried over.
            _securityCache = Lantedor.Sdk.Rest.Client.Standard.Client.Model.SecurityCache.Create(client.SecurityCache);
        }

        /// <summary>
        /// Loads this instance from another entity
        /// </summary>
        public void LoadFrom(IEntity source)
        {
            base.LoadFrom(source);
            // Takes the source entity's security cache instead of the client's, so a copy shares
            // the source's cached privileges starting point.
            _securityCache = Lantedor.Sdk.Rest.Client.Standard.Client.Model.SecurityCache.Create(source.SecurityCache);
        }

        protected override void FieldLoaded()
        {
            Guid id = GetField<Guid>(CommonFieldNames.Id);
            if (id != Guid.Empty)
            {
                // BaseUri switches from the collection path to this entity's own path once an id
                // is known, so relation and transaction requests are addressed to this entity. An
                // empty id keeps the collection path, and a later load that clears the id does not
                // reset it.
                BaseUri = $"v2/Entities/{id}";
            }
        }

        /// <summary>
        /// Update this object with distant data. Use this to match with the data on the current server
        /// </summary>
        /// <param name="clearRelationOnly">If true, only the relation are cleared leaving the entity configuration as is.</param>
        public async Task ReloadAsync(bool clearRelationOnly = false)
        {
            // A full reload fetches every known field key from the server and replaces local
            // values, dropping any unsaved local changes. Relations are cleared in both modes so
            // cached relation results are fetched again on next use.
            if (!clearRelationOnly)
            {
                // AllFieldsKey is used so the reloaded entity carries the same fields this
                // instance already knows, not just the server default set.
                var newLoaded = await Client.GetEntityAsync<IEntity>(Id, AllFieldsKey.ToArray()).ConfigureAwait(false);
                LoadFrom(newLoaded);
            }
            ClearRelations();
        }

        /// <summary>
        /// If the entity is of synchro entity type, return the list of its areas on the PAC server
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetAreasAsync(IQueryFilter query = null)
        {
            // Areas and Partitions pass false where InformationProviders and LinkedMaps pass true
            // for the same flag, so they are fetched under different relation settings.
            return GetGuidRelationAsync("Areas", CommonFieldNames.Id, false, query);
        }

        /// <summary>
        /// Return the copy config data template of the entity
        /// </summary>
        public Task<IFieldObject> GetCopyConfigDataTemplateAsync()
        {
            return GetDataRelationAsync<FieldObject, IFieldObject>("CopyConfig", false);
        }

        /// <summary>
        /// This method return a list of all the custom fields of an entity
        /// </summary>
        public Task<ObservableCollection<ICustomField>> GetCustomFieldValuesAsync()
        {
            // Custom field items are keyed by Id; icon lists are keyed by Guid, matching the field
            // each item type carries.
            return GetFieldObjectRelationAsync<CustomField, ICustomField>("CustomFieldValues", CommonFieldNames.Id, true, true);
        }

        /// <summary>
        /// Return the entity custom icon.
        /// </summary>
        public Task<ICustomIcon> GetCustomIconAsync()
        {
            return GetDataRelationAsync<CustomIcon, ICustomIcon>("CustomIcon", true);
        }

        /// <summary>
        /// Return the list of custom icons.
        /// </summary>
        public Task<ObservableCollection<ICustomIcon>> GetCustomIconsAsync()
        {
            // Keyed by Guid, matching CustomIcon's wire field name rather than Id.
            return GetFieldObjectRelationAsync<CustomIcon, ICustomIcon>("CustomIcons", CommonFieldNames.Guid, false, false);
        }

        /// <summary>
        /// Returns the advanced diagnostics of this entity from the server.
        /// </summary>
        public virtual Task<ObservableCollection<IDiagnostic>> GetDiagnosticsAsync()
        {
            return GetFieldObjectRelationAsync<Diagnostic, IDiagnostic>("Diagnostics", CommonFieldNames.Id, true, false);
        }

        /// <summary>
        /// Enable the maintenance of the entity
        /// </summary>
        public Task<IRestResponse> EnableMaintenanceAsync(System.DateTime? endTime, string reason, CancellationToken? token = null)
        {
            // The response is passed through unchanged; any HTTP status, including errors, is
            // returned to the caller, not thrown.
            Func<IRestResponse, Task<IRestResponse>> interpreter =
                response =>
                {
                    return Task.FromResult(response);
                };

            FieldObject fieldObject = new FieldObject();
            // EndTime is sent only when given, so a null end time leaves the field out of the
            // request entirely rather than sending null.
            if (endTime != null)
            {
                fieldObject.SetField(CommonFieldNames.EndTime, endTime);
            }
            // Reason is always sent, as a JSON null when reason is null.
            fieldObject.SetField(CommonFieldNames.Reason, (JToken)reason);

            return ExecuteRequestTransactionAsync("EnableMaintenance", "PUT", fieldObject.ToJson(), interpreter, token);
        }

        /// <summary>
        /// Return the list of Guids this entity has rights on
        /// </summary>
        /// <returns>List of Guids</returns>
        public Task<List<Guid>> GetEntityPrivilegesAsync()
        {
            // Unlike HasPrivilegesAsync, this always queries the server, neither reads nor fills
            // the security cache, and throws on any non-OK status instead of returning an empty
            // list.
            return ExecuteRequestTransactionAsync("EntityPrivileges", "GET", null,
               response =>
               {
                   if (response.StatusCode == HttpStatusCode.OK)
                   {
                       return Task.FromResult(response.Get<List<Guid>>());
                   }

                   // Only the status code is kept in the thrown response; the original body is not
                   // passed on.
                   throw new RestResponseException(new RestResponse(response.StatusCode, false, null));
               });
        }

        /// <summary>
        /// This method deletes the files cache.
        /// </summary>
        public async Task<IRestResponse> DeleteFilesCacheAsync(Guid id)
        {
            // The delete result is discarded and OK is always returned, so failures surface only
            // as exceptions thrown by the awaited call, never as a non-OK response.
            await UpdateDataRelation2Async<FileCacheItem, IFileCacheItem>($"FilesCache/{id}", "DELETE", true, null);
            return new RestResponse(HttpStatusCode.OK, false, null);
        }

        /// <summary>
        /// This method return the files cache.
        /// </summary>
        public Task<IFileCacheItem> GetFilesCacheAsync(Guid id)
        {
            // The id is put in the path, so each cached file has its own relation URI under this
            // entity.
            return GetDataRelationAsync<FileCacheItem, IFileCacheItem>($"FilesCache/{id}", true);
        }

        /// <summary>
        /// This method add to the files cache.
        /// </summary>
        public Task<IFileCacheItem> AddFilesCacheAsync(System.Guid id, IFileCacheItem value)
        {
            // POST to the same per-id path as read and delete; the id in the path and
            // value.FileGuid are separate inputs and are not checked against each other here.
            return UpdateDataRelation2Async<FileCacheItem, IFileCacheItem>($"FilesCache/{id}", "POST", true, value);
        }

        /// <summary>
        /// If the entity is of synchro entity type, return the list of its information providers on the PAC server
        /// </summary>
        [FieldValidFlags(EntityFieldFlags.SynchroEntityOnly)]
        public Task<ObservableCollection<IEntity>> GetInformationProvidersAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("InformationProviders", CommonFieldNames.Id, true, query);
        }

        /// <summary>
        /// Return the list of maps linked to the entity
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetLinkedMapsAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("LinkedMaps", CommonFieldNames.Id, true, query);
        }

        /// <summary>
        /// If the entity is of synchro entity type, return the list of its partitions on the PAC server
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetPartitionsAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("Partitions", CommonFieldNames.Id, false, query);
        }

        /// <summary>
        /// If the entity is of area entity type, return a structured list of its parentArea on the PAC server
        /// </summary>
        public Task<ObservableCollection<IEntityNode>> GetRecursiveParentAreaAsync()
        {
            // Each returned node nests its own Areas, building the parent chain recursively.
            return GetFieldObjectRelationAsync<EntityNode, IEntityNode>(
                "RecursiveParentAreas", CommonFieldNames.Id, true, false);
        }

        /// <summary>
        /// This method sends health events to the server.
        /// </summary>
        public Task<IRestResponse> SendHealthEventsAsync(List<IHealthEvent> value, CancellationToken? token = null)
        {
            // Same pass-through handling as maintenance: status codes are not checked here.
            Func<IRestResponse, Task<IRestResponse>> interpreter =
                response =>
                {
                    return Task.FromResult(response);
                };

            // The whole list is sent in one POST; a null list fails when ToJson is called on it.
            return ExecuteRequestTransactionAsync("SendHealthEvents", "POST", value.ToJson(), interpreter, token);
        }

        /// <summary>
        /// This method sends a command to the server.
        /// </summary>
        public Task<string> SendRequestAsync(IFieldObject value, CancellationToken? token = null)
        {
            Func<IRestResponse, Task<string>> interpreter =
                response =>
                {
                    // Both Created and OK count as success and hand back the raw body; every other
                    // status is reported as null rather than thrown, so callers must check for
                    // null.
                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    {
                        return Task.FromResult(response.Body);
                    }
                    return Task.FromResult((string)null);
                };

            return ExecuteRequestTransactionAsync("SendRequest", "POST", value.ToJson(), interpreter, token);
        }
        /// <summary>
        /// This method sends a command to the server.
        /// </summary>
        public Task<string> SendRequestAsync(JObject value, CancellationToken? token = null)
        {
            var query = new FieldObject();
            // The JObject is copied into a FieldObject so the request goes through the same
            // serialization as the IFieldObject overload.
            query.LoadFields(value);

            return SendRequestAsync(query, token);
        }
        /// <summary>
        /// This method sends a command to the server.
        /// </summary>
        public async Task<T> SendRequestAsync<T>(JObject request, CancellationToken? token = null) where T : JObject
        {
            var requestQuery = new FieldObject();
            requestQuery.LoadFields(request);
            // The non-generic overload returns null for any status other than OK or Created, so
            // that null is what reaches the trim helper here.
            string response = await SendRequestAsync(requestQuery, token).ConfigureAwait(false);
            // The raw body is trimmed before parsing; an empty or null result after trimming
            // leaves an empty JObject instead of throwing, so callers get {} when the server
            // returned nothing usable.
            var responseBody = response.TrimSerializedJObject();
            var result = new JObject();
            if (!string.IsNullOrEmpty(responseBody))
            {
                result = JObject.Parse(responseBody);
            }
            // The cast only succeeds when T is JObject itself, because a plain JObject is always
            // built; asking for a subclass of JObject throws InvalidCastException at run time.
            return (T)result;
        }

        /// <summary>
        /// Check if the entity has the privileges on the servers.
        /// </summary>
        /// <param name="privileges">The privileges to verify.</param>
        /// <returns>True if the user has all the privileges.</returns>
        public async Task<bool> HasPrivilegesAsync(List<Guid> privileges)
        {
            var entityId = this.Id;
            List<Guid> grantedPrivileges = null;
            // Privileges already cached for this entity are answered locally without a round trip;
            // a null cache (before Load or LoadFrom) always falls through to the server query
            // below.
            _securityCache?.TryGet(entityId, out grantedPrivileges);
            if (grantedPrivileges != null)
            {
                // TrueForAll over an empty privileges list returns true, so asking for no
                // privileges always succeeds once a granted list exists. Contains is a linear scan
                // per item: checking 3 privileges against 200 granted ones costs up to 600
                // comparisons.
                var hasPrivileges = privileges.TrueForAll(item => grantedPrivileges.Contains(item));
                if (this.TransactionContext is null)
                {
                    return hasPrivileges;
                }
                else
                {
                    // Inside a transaction the cached answer is queued as an operation so it is
                    // delivered with the transaction results in order; the immediate return value
                    // of false is only a placeholder and is not the real answer.
                    this.TransactionContext.AddTransactionOperation<bool>(default, default, default, response => Task.FromResult(hasPrivileges));
                    return false;
                }
            }

            // On a cache miss the server is asked and the granted list is stored under this
            // entity's id, so later checks for the same id skip the request. Any status other than
            // OK yields false and nothing is cached, so the next call asks again.
            return await ExecuteRequestTransactionAsync<bool>("entityPrivileges", "GET", null,
                response =>
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        grantedPrivileges = response.Get<List<Guid>>();
                        _securityCache?.Insert(entityId, grantedPrivileges);
                        // Same all-must-match rule as the cached path, so both paths give the same
                        // answer for the same granted list.
                        return Task.FromResult(privileges.TrueForAll(item => grantedPrivileges.Contains(item)));
                    }

                    return Task.FromResult(false);
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Get the members of an entity. Only the members that are viewable by the authenticated user will be returned.
        /// </summary>
        /// <param name="query">Optional query options</param>
        public Task<ObservableCollection<IEntity>> GetSafeMembersAsync(IQueryFilter query = null)
        {
            string entityType = EntityType;
            // Only these entity types are asked for members; the names are plural collection
            // names, compared against EntityType.
            string[] memberTypes =
            {
                "SystemConfigurations",
                "Areas",
                "Doors",
                "CardholderGroups",
                "Elevators",
                "Zones",
                "CustomEntities",
                "Devices",
                "IntrusionAreas",
                "Partitions",
                "UserGroups"
            };

            if (memberTypes.Any(type => string.Equals(entityType, type, StringComparison.InvariantCultureIgnoreCase)))
            {
                return GetGuidRelationAsync("Members", CommonFieldNames.Id, false, query);
            }

            // For entity types outside the list this returns a completed empty collection. The
            // type comparison ignores case, so "doors" matches "Doors".
            return Task.FromResult(new ObservableCollection<IEntity>());
        }

        /// <summary>
        /// Return the supported events by this entity type
        /// </summary>
        public async Task<List<EventInfo>> GetSupportedEventsAsync()
        {
            // Uses the instance's EntityType, so the result describes the type, not this
            // particular entity.
            return await GetSupportedEventsAsync(Client, EntityType);
        }

        /// <summary>
        /// Return the supported events by this entity type
        /// </summary>
        public static async Task<List<EventInfo>> GetSupportedEventsAsync(ISecurityCenterClient client, string entityType)
        {
            // The entity type is put into the path as is, without escaping; a null or empty type
            // produces a path with an empty segment.
            var response = await client.Rest.ExecuteRequestAsync("v2/Entities/" + entityType + "/Events", "GET");

            // Unlike the instance relation calls this throws on any non-OK status, carrying the
            // full response.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new RestResponseException(response);
            }

            var result = new List<EventInfo>();
            var data = response.GetArray();
            foreach (var item in data)
            {
                var info = new EventInfo();
                // Each array element is cast to JObject, so a non-object element in the response
                // throws InvalidCastException.
                info.LoadFields((JObject)item);
                result.Add(info);
            }

            return result;
        }
    }
}
