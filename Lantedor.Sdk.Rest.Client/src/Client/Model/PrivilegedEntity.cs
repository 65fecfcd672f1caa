namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Collections;
    using System.Net;
    using Newtonsoft.Json.Linq;

    using Client;
    
    using Helpers;
    using Attributes;

    /// <summary>
    /// Represents a privileged entity in the Lantedor Access Control System (GACS) or Security Centerr (GSC)
    /// </summary>
    [EntityType(typeof(Interfaces.IPrivilegedEntity), typeof(PrivilegedEntity))]
    public class PrivilegedEntity : Entity, Interfaces.IPrivilegedEntity
    {
        /// <summary>
        /// Time interval preceding the current time during which operators can play back or export a video segment from an archive
        /// </summary>
        [Field("ArchiveViewingLimitation")]
        [FieldValidFlags(262144)]
        public TimeSpan ArchiveViewingLimitation
        {
            get { return GetField<TimeSpan>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Duration period of inactivity after which operators are automatically logged out
        /// </summary>
        [Field("AutoLogOffDuration")]
        [FieldValidFlags(2)]
        public TimeSpan AutoLogOffDuration
        {
            // This shares valid flag 2 with AutoLogOffDurationInMinutes and IsAutoLogOffInherited.
            // The three are read under the same condition.
            get { return GetField<TimeSpan>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Duration period of inactivity in minutes after which operators are automatically logged out
        /// </summary>
        [Field("AutoLogOffDurationInMinutes")]
        [FieldValidFlags(2)]
        public int AutoLogOffDurationInMinutes
        {
            // This is an integer count of minutes, for example 15 for a fifteen-minute timeout.
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Domain
        /// </summary>
        [Field("Domain")]
        public string Domain
        {
            get { return GetField<string>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Email address
        /// </summary>
        [Field("EmailAddress")]
        [FieldValidFlags(2)]
        public string EmailAddress
        {
            get { return GetField<string>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the inherit archive viewing limitation from user group is enabled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if inherit archive viewing limitation from user group is enabled; otherwise, <c>false</c>.
        /// </value>
        [Field("InheritArchiveViewingLimitationFromUserGroup")]
        [FieldValidFlags(262144)]
        public bool InheritArchiveViewingLimitationFromUserGroup
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the inherit user burning configuration from user group is enabled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if inherit user burning configuration from user group is enabled; otherwise, <c>false</c>.
        /// </value>
        [Field("InheritUserBurningConfigurationFromUserGroup")]
        [FieldValidFlags(262144)]
        public bool InheritUserBurningConfigurationFromUserGroup
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Determines if true owner of the entity
        /// </summary>
        [Field("IsAdministrator")]
        public bool IsAdministrator
        {
            // This is read-only on the client. There is no setter, so the value can only come from
            // the server.
            get { return GetField<bool>(); }
        }

        /// <summary>
        /// Determines if inherit the automatic logoff period from the user group
        /// </summary>
        [Field("IsAutoLogOffInherited")]
        [FieldValidFlags(2)]
        public bool IsAutoLogOffInherited
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Inherit the security level from the user group
        /// </summary>
        [Field("IsSecurityLevelInherited")]
        [FieldValidFlags(2)]
        public bool IsSecurityLevelInherited
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Full path name of the user entity on the server
        /// </summary>
        [Field("QualifiedName")]
        public string QualifiedName
        {
            // This is read-only. The qualified name is supplied by the server and cannot be
            // assigned through this class.
            get { return GetField<string>(); }
        }

        /// <summary>
        /// Gets or sets the level of security to which this entity belongs.
        /// </summary>
        /// <value>The level of the security clearance of this entity.</value>
        [Field("SecurityLevel")]
        [FieldValidFlags(2)]
        public byte SecurityLevel
        {
            // The value is stored as a byte, so the security level is limited to 0–255.
            get { return GetField<byte>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Initializes a new instance of the "PrivilegedEntity" class.
        /// </summary>
        public PrivilegedEntity(string entityType) : base(entityType) { }

        /// <summary>
        /// Initializes a new instance of the "PrivilegedEntity" class.
        /// </summary>
        public PrivilegedEntity(Client.Interfaces.IEntity source) : base(source) { }

        #region METHODS

        /// <summary>
        /// Asynchronously determines whether the license supports the specified privilege.
        /// </summary>
        /// <param name="privilege">
        /// The unique identifier of the privilege to check.
        /// </param>
        /// <param name="token">
        /// An optional cancellation token that can be used to cancel the asynchronous operation.
        /// </param>
        /// <returns>
        /// A task that represents the asynchronous operation. The task result contains a boolean value indicating whether
        /// the license supports the specified privilege.
        ///</returns>
        public Task<bool> IsLicenseSupportPrivilegeAsync(Guid privilege, CancellationToken? token = default)
        {
            Func<Interfaces.IRestResponse, Task<bool>> proceedFunc = (response) =>
            {
                // Both 201 Created and 200 OK count as success. Any other status skips parsing and
                // yields false, so a false result cannot tell "not supported" apart from a failed
                // request.
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var jsonResult = JObject.Parse(response.Body);
                    // The body is parsed only on a success status. The "licenseSupportPrivilege"
                    // key must match the server's response property name exactly.
                    return Task.FromResult(jsonResult.SelectBoolToken("licenseSupportPrivilege").Value);
                }
                // Non-success responses return false rather than throwing, so callers that need
                // the reason must use a call that exposes the response.
                return Task.FromResult(false);
            };
    
            // A fresh FieldObject per call keeps request bodies from leaking fields between
            // concurrent calls.
            FieldObject data = new();
            // The field name "Privilege" forms the JSON request body and must match what the
            // IsLicenseSupportPrivilege endpoint expects.
            data.SetField("Privilege", privilege);
            // The transaction name, the HTTP method and the body are sent together. The response
            // goes to proceedFunc only through ExecuteRequestTransactionAsync.
            return ExecuteRequestTransactionAsync("IsLicenseSupportPrivilege", "POST", data.ToJson(), proceedFunc, token);
        }

        /// <summary>
        /// Asynchronously determines whether the specified privilege is granted to the current user for the specified entity.
        /// </summary>
        /// <param name="privilege">The GUID of the privilege to check.</param>
        /// <param name="entity">The GUID of the entity for which to check the privilege.</param>
        /// <param name="token">Optional cancellation token to cancel the asynchronous operation.</param>
        /// <returns>A task representing the asynchronous operation, with a boolean result indicating whether the privilege is granted.</returns>
        public Task<bool> IsPrivilegeGrantedAsync(Guid privilege, Guid entity, CancellationToken? token = default)
        {
            Func<Interfaces.IRestResponse, Task<bool>> proceedFunc = (response) =>
            {
                // As in IsLicenseSupportPrivilegeAsync, only 200 and 201 are read. Every other
                // status reports the privilege as not granted.
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var jsonResult = JObject.Parse(response.Body);
                    // The "granted" key must match the server's response property. Renaming it on
                    // one side silently changes the meaning of the result.
                    return Task.FromResult(jsonResult.SelectBoolToken("granted").Value);
                }
                // Returning false on failure is the restrictive choice. A request error reads as
                // "not granted", never as "granted".
                return Task.FromResult(false);
            };
    
            FieldObject data = new();
            data.SetField("Privilege", privilege);
            // Both the privilege and the target entity go in one body. The check is scoped to that
            // entity, not global.
            data.SetField("Entity", entity);
            return ExecuteRequestTransactionAsync("IsPrivilegeGranted", "POST", data.ToJson(), proceedFunc, token);
        }

        /// <summary>
        /// Retrieve the Partitionadmin entities that belong to a privilegedEntity entity
        /// </summary>
        /// <param name="query">Objects filter</param>
        [FieldValidFlags(2)]
        public Task<ObservableCollection<Interfaces.IEntity>> GetPartitionAdminsAsync( Interfaces.IQueryFilter query = null )
        {
            return GetGuidRelationAsync("PartitionAdmin", "Id", false, query);
        }

        /// <summary>
        /// Retrieve the Partitionexception entities that belong to a privilegedEntity entity
        /// </summary>
        /// <param name="query">Objects filter</param>
        [FieldValidFlags(2)]
        public Task<ObservableCollection<Interfaces.IEntity>> GetPartitionExceptionsAsync( Interfaces.IQueryFilter query = null )
        {
            // The third argument is true here but false for GetPartitionAdminsAsync. Keep it per
            // relation when adding new ones.
            return GetGuidRelationAsync("PartitionExceptions", "Id", true, query);
        }

        /// <summary>
        /// Retrieve the Partitionuseraccess entities that belong to a privilegedEntity entity
        /// </summary>
        /// <param name="query">Objects filter</param>
        [FieldValidFlags(256)]
        public Task<ObservableCollection<Interfaces.IEntity>> GetPartitionUserAccessAsync( Interfaces.IQueryFilter query = null )
        {
            return GetGuidRelationAsync("PartitionUserAccess", "Id", false, query);
        }

        /// <summary>
        /// Refresh the Privileges property
        /// </summary>
        [FieldValidFlags(2)]
        public Task<ObservableCollection<Interfaces.IPrivilege>> GetPrivilegesAsync()
        {
            // Privileges are keyed by "Id", matching the Id field of the nested Privilege class
            // below.
            return GetFieldObjectRelationAsync<Privilege, Interfaces.IPrivilege>("Privileges", "Id", false, true);
        }

        /// <summary>
        /// Refresh the PtzPriorities property
        /// </summary>
        [FieldValidFlags(262144)]
        public Task<ObservableCollection<Interfaces.IPtzPriority>> GetPtzPrioritiesAsync()
        {
            // PTZ priorities are keyed by "Task" rather than "Id". The key name must match
            // PtzPriority.Task.
            return GetFieldObjectRelationAsync<PtzPriority, Interfaces.IPtzPriority>("PtzPriorities", "Task", false, true);
        }

        /// <summary>
        /// Refresh the PtzPrioritiesRecursive property
        /// </summary>
        [FieldValidFlags(262144)]
        public Task<ObservableCollection<Interfaces.IPtzPriority>> GetPtzPrioritiesRecursiveAsync()
        {
            // The recursive variant passes the boolean flags in the opposite order to
            // GetPtzPrioritiesAsync. Copying arguments between the two changes their behaviour.
            return GetFieldObjectRelationAsync<PtzPriority, Interfaces.IPtzPriority>("PtzPrioritiesRecursive", "Task", true, false);
        }

        /// <summary>
        /// Retrieve the RelatedAlarms entities that belong to a privilegedEntity entity
        /// </summary>
        /// <param name="query">Objects filter</param>
        [FieldValidFlags(8192)]
        public Task<ObservableCollection<Interfaces.IEntity>> GetRelatedAlarmsAsync( Interfaces.IQueryFilter query = null )
        {
            return GetGuidRelationAsync("RelatedAlarms", "Id", true, query);
        }

        /// <summary>
        /// Retrieve the RemoteControllable entities that belong to a privilegedEntity entity
        /// </summary>
        /// <param name="query">Objects filter</param>
        [FieldValidFlags(262144)]
        public Task<ObservableCollection<Interfaces.IEntity>> GetRemoteControllableAsync( Interfaces.IQueryFilter query = null )
        {
            return GetGuidRelationAsync("RemoteControllable", "Id", false, query);
        }

        /// <summary>
        /// Send a custom message to the user or user group
        /// </summary>
        /// <param name="message">Message to display</param>
        /// <param name="timeoutDuration">Duration after which the message times out</param>
        public Task<Interfaces.IRestResponse> SendMessageAsync(string message, int? timeoutDuration, CancellationToken? token = default)
        {
            // Unlike the privilege checks, this passes the raw response through unchanged. Callers
            // must inspect the status code themselves.
            Func<Interfaces.IRestResponse, Task<Interfaces.IRestResponse>> proceedFunc = (response) =>
            {
                return Task.FromResult(response);
            };
    
            FieldObject data = new();
            data.SetField("Message", message);
            // When no timeout is given, the TimeoutDuration field is left out of the body entirely
            // instead of being sent as null.
            if (timeoutDuration.HasValue)
            {
                // The value is known to be present here, so the serialized field always carries a
                // number.
                data.SetField("TimeoutDuration", timeoutDuration);
            }
            return ExecuteRequestTransactionAsync("SendMessage", "POST", data.ToJson(), proceedFunc, token);
        }

        /// <summary>
        /// User burning configuration of the privileged entity.
        /// </summary>
        [FieldValidFlags(262144)]
        public Task<Interfaces.IUserBurningConfiguration> GetUserBurningConfigurationAsync()
        {
            // The burning configuration is fetched as a single data object, not a collection.
            return GetDataRelationAsync<UserBurningConfiguration, Interfaces.IUserBurningConfiguration>("UserBurningConfiguration", true);
        }

        /// <summary>
        /// Refresh the Usergroups property
        /// </summary>
        /// <param name="query">Objects filter</param>
        [FieldValidFlags(4)]
        public Task<ObservableCollection<Interfaces.IEntity>> GetUsergroupsAsync(Interfaces.IQueryFilter query = null)
        {
            return GetGuidRelationAsync("Usergroups", "Id", false, query);
        }

        /// <summary>
        /// Refresh the UsergroupsRecursive property
        /// </summary>
        /// <param name="query">Objects filter</param>
        public Task<ObservableCollection<Interfaces.IEntity>> GetUsergroupsRecursiveAsync(Interfaces.IQueryFilter query = null)
        {
            return GetGuidRelationAsync("UsergroupsRecursive", "Id", true, query);
        }



        #endregion

        #region CompositeObjects

        /// <summary>
        /// This object mirrors the export watermark settings. The field names in the Field
        /// attributes must match the server's JSON properties.
        /// </summary>
        public class UserBurningConfiguration : FieldObject, Interfaces.IUserBurningConfiguration
        {
            /// <summary>
            /// Whether a watermark will overlay when user burn is enabled or not.
            /// </summary>
            [Field("IsEnabled")]
            public bool? IsEnabled
            {
                get { return GetField<bool?>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Transparency or opacity of the user burn overlay.
            /// </summary>
            [Field("Opacity")]
            public int? Opacity
            {
                get { return GetField<int?>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Size of the text and security logo.
            /// </summary>
            [Field("Size")]
            public int? Size
            {
                get { return GetField<int?>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Add a watermark with username onto the burned file. Applicable for all UserBurningOverlayType.
            /// </summary>
            [Field("IncludeUsername")]
            public bool? IncludeUsername
            {
                get { return GetField<bool?>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Add a watermark with camera name onto the burned file. Applicable for UserBurningOverlayType.Single.
            /// </summary>
            [Field("IncludeCameraName")]
            public bool? IncludeCameraName
            {
                get { return GetField<bool?>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Add a watermark with the name of the workstation used to perform the burn onto the burned file. Applicable for all UserBurningOverlayType
            /// </summary>
            [Field("IncludeWorkstation")]
            public bool? IncludeWorkstation
            {
                get { return GetField<bool?>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Type of overlay for the burned video.
            /// </summary>
            [Field("OverlayType")]
            public string OverlayType
            {
                get { return GetField<string>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Mosaic orientation in case of multiple video exports.
            /// </summary>
            [Field("MosaicOrientation")]
            public string MosaicOrientation
            {
                get { return GetField<string>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Position of the overlay in the burned video.
            /// </summary>
            [Field("OverlayPosition")]
            public string OverlayPosition
            {
                get { return GetField<string>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// This replaces every nullable field with a concrete default. After initialization the
            /// getters return false, 0 or "" rather than null.
            /// </summary>
            public override void InitializeAllFields()
            {
                // The casts make the stored value's type explicit, so the field holds a bool
                // rather than an untyped literal.
                SetField("IsEnabled", false);
                // Opacity and size start at 0. A consumer reading an initialized object without
                // server data sees zero, not "unset".
                SetField("Opacity", 0);
                SetField("Size", 0);
                SetField("IncludeUsername", false);
                SetField("IncludeCameraName", false);
                SetField("IncludeWorkstation", false);
                // The string fields start empty rather than null, so code reading them after
                // initialization need not null-check.
                SetField("OverlayType", "");
                SetField("MosaicOrientation", "");
                SetField("OverlayPosition", "");
            }

        }
        /// <summary>
        /// One PTZ task with its priority. Instances are matched by Task when listed.
        /// </summary>
        public class PtzPriority : FieldObject, Interfaces.IPtzPriority
        {
            /// <summary>
            /// Ptz operation
            /// </summary>
            [Field("Task")]
            public Guid Task
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Priority
            /// </summary>
            [Field("Priority")]
            public int Priority
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// A new PtzPriority starts with no task (Guid.Empty) and priority 0 until it is filled
            /// from the server or by the caller.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Guid.Empty marks an unassigned task. Distinct real tasks always have non-empty
                // identifiers.
                SetField("Task", Guid.Empty);
                SetField("Priority", 0);
            }

        }
        /// <summary>
        /// One privilege entry with its state and hierarchy links. It is keyed by Id in
        /// GetPrivilegesAsync.
        /// </summary>
        public class Privilege : FieldObject, Interfaces.IPrivilege
        {
            [Field("Id")]
            public Guid Id
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Privilege state
            /// </summary>
            [Field("State")]
            public string State
            {
                get { return GetField<string>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Privilege description
            /// </summary>
            [Field("Description")]
            public string Description
            {
                get { return GetField<string>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Privilege parent ids
            /// </summary>
            [Field("Parents")]
            public IList<Guid> Parents
            {
                // Parents is stored as a field array, so it is read and written through the array
                // accessors, not GetField.
                get { return GetFieldArray<Guid>(); }
                set { SetFieldArray(value);}
            }
        
            /// <summary>
            /// Whether to set privilege children
            /// </summary>
            [Field("SetChildren")]
            public bool SetChildren
            {
                get { return GetField<bool>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// Whether to set privilege parents if necessary
            /// </summary>
            [Field("SetParentsIfNecessary")]
            public bool SetParentsIfNecessary
            {
                get { return GetField<bool>(); }
                set { SetField(value); }
            }
        
            /// <summary>
            /// This sets every field, including an empty Parents list, so serializing a new object
            /// never emits missing keys.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Guid.Empty stands for a privilege not yet identified. Send it only after Id has
                // been set.
                SetField("Id", Guid.Empty);
                SetField("State", "");
                SetField("Description", "");
                // Each instance gets its own new list, so adding a parent to one Privilege never
                // affects another.
                SetFieldArray("Parents", new List<Guid>());
                // Both propagation flags default to false. Changing a privilege's state does not
                // touch children or parents unless they are set.
                SetField("SetChildren", false);
                SetField("SetParentsIfNecessary", false);
            }

        }
        #endregion
    }
}
