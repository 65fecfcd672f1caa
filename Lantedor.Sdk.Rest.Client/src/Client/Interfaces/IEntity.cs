namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Entity.
/// </summary>
/// <remarks>
/// Generated from: Entity.cs
/// 
/// The implementation is <see cref="Entity"/>.
/// </remarks>
public interface IEntity : IRestObject
{
/// <summary>
/// Gets a value indicating whether the current user can access troubleshooting information for the entity.
/// </summary>
    [Field("CanDiagnose")]
        bool CanDiagnose { get; }
/// <summary>
/// Gets the creation time.
/// </summary>
    [Field("CreationTime")]
        DateTime CreationTime { get; }
/// <summary>
/// Gets the custom icon id.
/// </summary>
    [Field("CustomIconId")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        Guid CustomIconId { get; }
/// <summary>
/// Sets the default partition.
/// </summary>
    [Field("DefaultPartition")]
        Guid DefaultPartition { set; }
/// <summary>
/// Gets or sets the description.
/// </summary>
    [Field("Description")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        string Description { get; set; }
/// <summary>
/// Gets the effective creation time which is UTC time that can be translated to the caller timezone.
/// </summary>
    [Field("EffectiveCreationTime")]
        DateTime EffectiveCreationTime { get; }
/// <summary>
/// Gets or sets the type of the entity.
/// </summary>
    [Field("EntityType")]
        string EntityType { get; set; }
/// <summary>
/// Gets the federation logical parent.
/// </summary>
    [Field("FederationLogicalParent")]
        Guid FederationLogicalParent { get; }
/// <summary>
/// Gets or sets a value indicating whether the entity is shown in the UI.
/// </summary>
    [Field("HiddenFromUI")]
        bool HiddenFromUI { get; set; }
/// <summary>
/// Gets the entity Id.
/// </summary>
    [Field("Id")]
        Guid Id { get; }
/// <summary>
/// Gets a value indicating whether this instance is copy config supported.
/// </summary>
    [Field("IsCopyConfigSupported")]
        bool IsCopyConfigSupported { get; }
/// <summary>
/// Gets a value indicating whether is deletable.
/// </summary>
    [Field("IsDeletable")]
        bool IsDeletable { get; }
/// <summary>
/// Gets a value indicating whether this Entity is Federated.
/// </summary>
    [Field("IsFederated")]
        bool IsFederated { get; }
/// <summary>
/// Gets a value indicating if the entity is used for synchronise.
/// </summary>
    [Field("IsImportedFromExternalSystem")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        bool IsImportedFromExternalSystem { get; }
/// <summary>
/// Gets a value indicating whether this instance is a logical Entity, not an existing configuration device or an entity.
/// </summary>
    [Field("IsLogicalEntity")]
        bool IsLogicalEntity { get; }
/// <summary>
/// Gets a value indicating if the entity is used for plugin.
/// </summary>
    [Field("IsOwnedByPlugin")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        bool IsOwnedByPlugin { get; }
/// <summary>
/// Gets a value indicating if the entity is read only.
/// </summary>
    [Field("IsReadOnly")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        bool IsReadOnly { get; }
/// <summary>
/// Gets a value indicating if the entity is used for synchronize.
/// </summary>
    [Field("IsSynchronizedFromPlugin")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        bool IsSynchronizedFromPlugin { get; }
/// <summary>
/// Gets or sets a value indicating whether this instance is synchronizing.
/// </summary>
    [Field("IsSynchronizing")]
    [FieldValidFlags(ValidFlags.MasterConfiguration)]
        bool IsSynchronizing { get; set; }
/// <summary>
/// Gets a value indicating whether this instance is a virtual child.
/// </summary>
    [Field("IsVirtualChild")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        bool IsVirtualChild { get; }
/// <summary>
/// Gets the localized name of this instance.
/// </summary>
    [Field("LocalName")]
        string LocalName { get; }
/// <summary>
/// Gets or sets the Logical ID.
/// </summary>
    [Field("LogicalId")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        int? LogicalId { get; set; }
/// <summary>
/// Gets or sets a value indicating whether this instance is maintenance.
/// </summary>
    [Field("Maintenance")]
    [FieldValidFlags(ValidFlags.Maintenance)]
        bool Maintenance { get; set; }
/// <summary>
/// Gets the maintenance end time.
/// </summary>
    [Field("MaintenanceEndTime")]
        DateTime MaintenanceEndTime { get; }
/// <summary>
/// Gets the maintenance reason.
/// </summary>
    [Field("MaintenanceReason")]
        string MaintenanceReason { get; }
/// <summary>
/// Gets the length of the maximum name.
/// </summary>
    [Field("MaxNameLength")]
        int MaxNameLength { get; }
/// <summary>
/// Gets or sets the name of this instance.
/// </summary>
    [Field("Name")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        string Name { get; set; }
/// <summary>
/// Gets a value indicating whether this instance name depends on a value from another entity.
/// </summary>
    [Field("NameDependsOnOtherEntity")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        bool NameDependsOnOtherEntity { get; }
/// <summary>
/// Gets the network parent.
/// </summary>
    [Field("NetworkParent")]
        Guid NetworkParent { get; }
/// <summary>
/// Gets or sets the original directory.
/// </summary>
    [Field("OriginalDirectory")]
        string OriginalDirectory { get; set; }
/// <summary>
/// Gets or sets the original id.
/// </summary>
    [Field("OriginalId")]
        Guid OriginalId { get; set; }
/// <summary>
/// Gets or sets the original name.
/// </summary>
    [Field("OriginalName")]
        string OriginalName { get; set; }
/// <summary>
/// Gets or sets the owner master application Id.
/// </summary>
    [Field("OwnerMasterApplication")]
        Guid OwnerMasterApplication { get; set; }
/// <summary>
/// Gets or sets the master role Id.
/// </summary>
    [Field("OwnerMasterRole")]
        Guid OwnerMasterRole { get; set; }
/// <summary>
/// Gets the master role type name.
/// </summary>
    [Field("OwnerMasterRoleType")]
        string OwnerMasterRoleType { get; }
/// <summary>
/// Gets the master role type id.
/// </summary>
    [Field("OwnerMasterRoleTypeId")]
        Guid OwnerMasterRoleTypeId { get; }
/// <summary>
/// Gets or sets the running state of this instance.
/// </summary>
    [Field("RunningState")]
    [FieldValidFlags(ValidFlags.MasterRuntime)]
        string RunningState { get; set; }
/// <summary>
/// Gets or sets a value indicating whether this instance is shared.
/// </summary>
    [Field("Shared")]
        bool Shared { get; set; }
/// <summary>
/// Gets a value indicating whether this instance has overridden its sharing.
/// </summary>
    [Field("SharedOverride")]
        bool SharedOverride { get; }
/// <summary>
/// Gets a value indicating whether this entity can have a population in another entity.
/// </summary>
    [Field("SupportsMembership")]
    [FieldValidFlags(ValidFlags.UserConfiguration)]
        bool SupportsMembership { get; }
/// <summary>
/// Gets a value indicating whether this  entity is synchronised.
/// </summary>
    [Field("Synchronised")]
        bool Synchronised { get; }
/// <summary>
/// Gets the SecurityCache containing the privileges of the logged user against the Entity.
/// </summary>
        IReadOnlySecurityCache SecurityCache { get; }

/// <summary>
/// Gets the areas.
/// </summary>
        Task<ObservableCollection<IEntity>> GetAreasAsync(
            IQueryFilter? query = default);
/// <summary>
/// Gets the copy config execute action content.
/// </summary>
        Task<IFieldObject> GetCopyConfigDataTemplateAsync();
/// <summary>
/// Gets Custom Fields values collection asynchronously.
/// </summary>
        Task<ObservableCollection<ICustomField>> GetCustomFieldValuesAsync();
/// <summary>
/// Gets the Custom Icon asynchronously.
/// </summary>
        Task<ICustomIcon> GetCustomIconAsync();
/// <summary>
/// Gets Custom Icons for editing and assigment asynchronously.
/// </summary>
        Task<ObservableCollection<ICustomIcon>> GetCustomIconsAsync();
/// <summary>
/// Gets Diagnostics asynchronously.
/// </summary>
        Task<ObservableCollection<IDiagnostic>> GetDiagnosticsAsync();
/// <summary>
/// Enables the maintenance asynchronously.
/// </summary>
        Task<IRestResponse> EnableMaintenanceAsync(
            DateTime? endTime,
            string reason,
            CancellationToken? token = default);
/// <summary>
/// Gets entity privileges asynchronously.
/// </summary>
        Task<List<Guid>> GetEntityPrivilegesAsync();
/// <summary>
/// Deletes the file cache asynchronously.
/// </summary>
        Task<IRestResponse> DeleteFilesCacheAsync(
            Guid id);
/// <summary>
/// Gets the files cache asynchronously.
/// </summary>
        Task<IFileCacheItem> GetFilesCacheAsync(
            Guid id);
/// <summary>
/// Saves file cache item asynchronously.
/// </summary>
        Task<IFileCacheItem> AddFilesCacheAsync(
            Guid id,
            IFileCacheItem value);
/// <summary>
/// Gets the information of external systems referencing this entity asynchronously.
/// </summary>
[FieldValidFlags(ValidFlags.UserRuntime)]
        Task<ObservableCollection<IEntity>> GetInformationProvidersAsync(
            IQueryFilter? query = default);
/// <summary>
/// Gets the linked maps asynchronously.
/// </summary>
        Task<ObservableCollection<IEntity>> GetLinkedMapsAsync(
            IQueryFilter? query = default);
/// <summary>
/// Gets the partitions asynchronously.
/// </summary>
        Task<ObservableCollection<IEntity>> GetPartitionsAsync(
            IQueryFilter? query = default);
/// <summary>
/// Gets the recursive parent area of this entity asynchronously.
/// </summary>
        Task<ObservableCollection<IEntityNode>> GetRecursiveParentAreaAsync();
/// <summary>
/// Sends the health events asynchronously.
/// </summary>
        Task<IRestResponse> SendHealthEventsAsync(
            List<IHealthEvent> value,
            CancellationToken? token = default);
/// <summary>
/// Send a request asynchronously.
/// </summary>
        Task<string> SendRequestAsync(
            IFieldObject value,
            CancellationToken? token = default);
/// <summary>
/// Send a request asynchronously.
/// </summary>
        Task<string> SendRequestAsync(
            JObject value,
            CancellationToken? token = default);
/// <summary>
/// Send a typed request asynchronously.
/// </summary>
        Task<T> SendRequestAsync<T>(
            JObject request,
            CancellationToken? token = default) where T : JObject;
/// <summary>
/// Re-populates the entity asynchronously.
/// </summary>
        Task ReloadAsync(
            bool clearRelationOnly = default);
/// <summary>
/// Gets the safe queried associated.
/// </summary>
        Task<ObservableCollection<IEntity>> GetSafeMembersAsync(
            IQueryFilter? query = default);
/// <summary>
/// Verify if the connected user has all the specified privileges for this entity.
/// </summary>
        Task<bool> HasPrivilegesAsync(
            List<Guid> privileges);
/// <summary>
/// Loads the entity properties from the source entity.
/// </summary>
        void LoadFrom(
            IEntity source);}
