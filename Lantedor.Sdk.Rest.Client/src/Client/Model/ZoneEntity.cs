/*
 * Models a zone as a typed entity whose properties read and write named fields through the base
 * Entity. Arming and disarming are sent as POST request transactions that return the server's
 * response unchanged. The zone's devices and members are loaded as Guid-keyed relations into
 * observable collections of IEntity.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType("Zones", typeof(IZoneEntity),typeof(ZoneEntity))]
    public class ZoneEntity : Entity, IZoneEntity
    {
        [FieldValidFlags(2u)]
        [Field("AccessControlUnit")]
        public Guid AccessControlUnit
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        [FieldValidFlags(2u)]
        [Field("ArmingDelay")]
        public TimeSpan ArmingDelay
        {
            get => GetField<TimeSpan>();
            set => SetField(value);
        }

        [FieldValidFlags(2u)]
        [Field("ArmingDelayOn")]
        public bool ArmingDelayOn
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// No setter, so the arming state is read-only here; ZoneState below follows the same
        /// pattern.
        /// </summary>
        [FieldValidFlags(1024u)]
        [Field("ArmingState")]
        public string ArmingState
        {
            get => GetField();
        }

        [FieldValidFlags(1024u)]
        [Field("ZoneState")]
        public string ZoneState
        {
            get => GetField();
        }

        [FieldValidFlags(1u)]
        [Field("ZoneType")]
        public string ZoneType
        {
            get => GetField();
            set => SetField(value);
        }

        public ZoneEntity()
            : base("Zones")
        {
        }
        
        public ZoneEntity(IEntity source)
            : base(source)
        {
        }

        public Task<IRestResponse> ArmZoneAsync(CancellationToken? token = null)
        {
            // The success callback wraps the response in a completed task without inspecting it,
            // so any status check is left to the caller.
            Func<IRestResponse, Task<IRestResponse>> onSuccess = (response) => Task.FromResult(response);
            // The third argument is null, and the optional token is forwarded as given, so
            // omitting it passes null.
            return ExecuteRequestTransactionAsync("ArmZone", "POST", null, onSuccess, token);
        }

        /// <summary>
        /// Reads the "Devices" relation keyed on "Id"; the default null query is forwarded
        /// unchanged.
        /// </summary>
        [FieldValidFlags(4u)]
        public Task<ObservableCollection<IEntity>> GetDevicesAsync(IQueryFilter query = null) => GetGuidRelationAsync("Devices", "Id", true, query);

        public Task<IRestResponse> DisarmZoneAsync(CancellationToken? token = null)
        {
            // Uses the same pass-through callback as ArmZoneAsync and differs only in the
            // "DisarmZone" request name.
            Func<IRestResponse, Task<IRestResponse>> onSuccess = (response) => Task.FromResult(response);
            return ExecuteRequestTransactionAsync("DisarmZone", "POST", null, onSuccess, token);
        }

        /// <summary>
        /// Follows the same pattern as GetDevicesAsync, but for the "Members" relation.
        /// </summary>
        [FieldValidFlags(524288u)]
        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null) => GetGuidRelationAsync("Members", "Id", true, query);
    }
}
