using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents a door entity with getter/setter for each field.
    /// </summary>
    [EntityType("Doors", typeof(IDoorEntity), typeof(DoorEntity))]
    public class DoorEntity : Entity, IDoorEntity
    {
        /// <summary>
        /// Get or set the DoorForcedBehavior field
        /// </summary>
        [Field("DoorForcedBehavior")]
        [FieldValidFlags(2u)]
        public string DoorForcedBehavior
        {
            // Fields flagged 2 can be both read and written. Read-only state such as DoorOpened is
            // flagged 1024, and linked unit ids are flagged 4.
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the DoorHeldBehavior field
        /// </summary>
        [Field("DoorHeldBehavior")]
        [FieldValidFlags(2u)]
        public string DoorHeldBehavior
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Get the DoorLock field
        /// </summary>
        [Field("DoorLock")]
        [FieldValidFlags(4u)]
        public Guid DoorLock => GetField<Guid>();

        /// <summary>
        /// Get the DoorOpened field
        /// </summary>
        [Field("DoorOpened")]
        [FieldValidFlags(1024u)]
        public bool DoorOpened => GetField<bool>();

        /// <summary>
        /// Get or set the DoorRelockDelay field
        /// </summary>
        [Field("DoorRelockDelay")]
        [FieldValidFlags(2u)]
        public uint DoorRelockDelay
        {
            // The delay and grant-time values are unsigned. Any unit or range limit is applied
            // outside this class.
            get => GetField<uint>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the DoorRelockOnClose field
        /// </summary>
        [Field("DoorRelockOnClose")]
        [FieldValidFlags(2u)]
        public bool DoorRelockOnClose
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Get the DoorSensor field
        /// </summary>
        [Field("DoorSensor")]
        [FieldValidFlags(4u)]
        public Guid DoorSensor => GetField<Guid>();

        /// <summary>
        /// Get or set the EntrySensorExtendedGrantTime field
        /// </summary>
        [Field("EntrySensorExtendedGrantTime")]
        [FieldValidFlags(2u)]
        public uint EntrySensorExtendedGrantTime
        {
            get => GetField<uint>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the EntrySensorStandardGrantTime field
        /// </summary>
        [Field("EntrySensorStandardGrantTime")]
        [FieldValidFlags(2u)]
        public uint EntrySensorStandardGrantTime
        {
            get => GetField<uint>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the ExtendedGrantTime field
        /// </summary>
        [Field("ExtendedGrantTime")]
        [FieldValidFlags(2u)]
        public uint ExtendedGrantTime
        {
            get => GetField<uint>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the InterfaceModule field
        /// </summary>
        [Field("InterfaceModule")]
        [FieldValidFlags(2u)]
        public Guid InterfaceModule
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Get the IsLocked field
        /// </summary>
        [Field("IsLocked")]
        [FieldValidFlags(1024u)]
        public bool IsLocked => GetField<bool>();

        /// <summary>
        /// Get the IsLockSensorUnsecured field
        /// </summary>
        [Field("IsLockSensorUnsecured")]
        [FieldValidFlags(1024u)]
        public bool IsLockSensorUnsecured => GetField<bool>();

        /// <summary>
        /// Get or set the MaintenanceModeActive field
        /// </summary>
        [Field("MaintenanceModeActive")]
        [FieldValidFlags(65536u)]
        public bool MaintenanceModeActive
        {
            // MaintenanceModeActive and UnlockOnRex carry valid flag 65536, not 2 like the other
            // settable fields. Code that filters by flag must include that bit to reach them.
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the MainUnit field
        /// </summary>
        [Field("MainUnit")]
        [FieldValidFlags(2u)]
        public Guid MainUnit
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Get the ManualStationPulled field
        /// </summary>
        [Field("ManualStationPulled")]
        [FieldValidFlags(1024u)]
        public bool ManualStationPulled => GetField<bool>();

        /// <summary>
        /// Get or set the MaskAccessWhenUnlockedBySchedule field
        /// </summary>
        [Field("MaskAccessWhenUnlockedBySchedule")]
        [FieldValidFlags(2u)]
        public bool MaskAccessWhenUnlockedBySchedule
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the MaskDoorOpenTooLongWhenUnlockedBySchedule field
        /// </summary>
        [Field("MaskDoorOpenTooLongWhenUnlockedBySchedule")]
        [FieldValidFlags(2u)]
        public bool MaskDoorOpenTooLongWhenUnlockedBySchedule
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the MaximumDelayBetweenSwipes field
        /// </summary>
        [Field("MaximumDelayBetweenSwipes")]
        [FieldValidFlags(2u)]
        public uint MaximumDelayBetweenSwipes
        {
            get => GetField<uint>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the NormalGrantTime field
        /// </summary>
        [Field("NormalGrantTime")]
        [FieldValidFlags(2u)]
        public uint NormalGrantTime
        {
            get => GetField<uint>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the RexHoldOffAfterClosedDelay field
        /// </summary>
        [Field("RexHoldOffAfterClosedDelay")]
        [FieldValidFlags(2u)]
        public uint RexHoldOffAfterClosedDelay
        {
            get => GetField<uint>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the RexHoldOffAfterGrantDelay field
        /// </summary>
        [Field("RexHoldOffAfterGrantDelay")]
        [FieldValidFlags(2u)]
        public uint RexHoldOffAfterGrantDelay
        {
            get => GetField<uint>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the RexHoldoffWhileOpened field
        /// </summary>
        [Field("RexHoldoffWhileOpened")]
        [FieldValidFlags(2u)]
        public bool RexHoldoffWhileOpened
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Get or set the UnlockOnRex field
        /// </summary>
        [Field("UnlockOnRex")]
        [FieldValidFlags(65536u)]
        public bool UnlockOnRex
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// The "Doors" name must match the EntityType attribute on this class, or new doors would
        /// go to a different resource.
        /// </summary>
        public DoorEntity() : base("Doors") { }

        /// <summary>
        /// Builds this model over an existing entity, so door fields can be read from a generic
        /// IEntity.
        /// </summary>
        public DoorEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Get the AccessPoints relation
        /// </summary>
        [FieldValidFlags(4u)]
        public Task<ObservableCollection<IEntity>> GetAccessPointsAsync(IQueryFilter query = null)
        {
            // AccessPoints, DoorSides and Members all link by "Id" with the flag set to true. The
            // rules relation on the access point passes false, so the flag is not the same for
            // every relation.
            return GetGuidRelationAsync("AccessPoints", "Id", true, query);
        }
        /// <summary>
        /// Delete the AutoUnlockOverride relation
        /// </summary>
        public async Task<IRestResponse> DeleteAutoUnlockOverrideAsync()
        {
            // Value is null because a DELETE sends no body. The same relation name and the true
            // flag are used by the get, add and set calls, so the four stay on the same endpoint.
            await this.UpdateDataRelation2Async<AutoUnlockOverride, IAutoUnlockOverride>("AutoUnlockOverride", "DELETE", true, null);
            // The result of the DELETE call is discarded, so this always reports 200 OK with the
            // flag set to false and no body, whatever the server answered. A failure surfaces only
            // if the awaited call throws.
            return new RestResponse(HttpStatusCode.OK, false, null);
        }

        [FieldValidFlags(65536u)]
        public Task<IAutoUnlockOverride> GetAutoUnlockOverrideAsync()
        {
            // This reads the same relation that the add, set and delete calls change, under the
            // same true flag.
            return this.GetDataRelationAsync<AutoUnlockOverride, IAutoUnlockOverride>("AutoUnlockOverride", true);
        }

        public Task<IAutoUnlockOverride> AddAutoUnlockOverrideAsync(IAutoUnlockOverride value)
        {
            // POST creates the override and PUT in SetAutoUnlockOverrideAsync replaces it. Both
            // use the nested AutoUnlockOverride type as the concrete type when the reply is read
            // back.
            return this.UpdateDataRelation2Async<AutoUnlockOverride, IAutoUnlockOverride>("AutoUnlockOverride", "POST", true, value);
        }
        /// <summary>
        /// Get the DoorSides relation
        /// </summary>
        [FieldValidFlags(4u)]
        public Task<ObservableCollection<IEntity>> GetDoorSidesAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("DoorSides", "Id", true, query);
        }
        /// <summary>
        /// Execute the EmergencyDoorGrantRex method
        /// </summary>
        public Task<IRestResponse> EmergencyDoorGrantRexAsync(Guid unitId, CancellationToken? token = null)
        {
            // The reply is handed back unchanged, so callers must check its status themselves. The
            // function is static, so it captures no instance state.
            static Task<IRestResponse> responseFunc(IRestResponse response) => Task.FromResult(response);
            var request = new FieldObject();
            request.SetField("UnitId", unitId);
            // The body holds only UnitId, passed as given, so a Guid.Empty unit id is sent as is.
            // Reset and postpone below build the same body and differ only in the method name.
            return ExecuteRequestTransactionAsync("EmergencyDoorGrantRex", "POST", request.ToJson(false), responseFunc, token);
        }

        /// <summary>
        /// Execute the EmergencyDoorReset method
        /// </summary>
        public Task<IRestResponse> EmergencyDoorResetAsync(Guid unitId, CancellationToken? token = null)
        {
            static Task<IRestResponse> responseFunc(IRestResponse response) => Task.FromResult(response);
            var request = new FieldObject();
            request.SetField("UnitId", unitId);
            return ExecuteRequestTransactionAsync("EmergencyDoorReset", "POST", request.ToJson(false), responseFunc, token);
        }

        /// <summary>
        /// Execute the EmergencyDoorUnlockPostpone method
        /// </summary>
        public Task<IRestResponse> EmergencyDoorUnlockPostponeAsync(Guid unitId, CancellationToken? token = null)
        {
            static Task<IRestResponse> responseFunc(IRestResponse response) => Task.FromResult(response);
            var request = new FieldObject();
            request.SetField("UnitId", unitId);
            return ExecuteRequestTransactionAsync("EmergencyDoorUnlockPostpone", "POST", request.ToJson(false), responseFunc, token);
        }
        /// <summary>
        /// Get the Members relation
        /// </summary>
        [FieldValidFlags(524288u)]
        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            // This relation has its own valid flag, 524288, unlike the 4 used on the other
            // relation getters. Code that checks those flags will treat it separately.
            return GetGuidRelationAsync("Members", "Id", true, query);
        }
        /// <summary>
        /// Execute the Unlock method
        /// </summary>
        public Task<IRestResponse> UnlockAsync(CancellationToken? token = null)
        {
            static Task<IRestResponse> responseFunc(IRestResponse response) => Task.FromResult(response);
            // Unlock is the only command here sent without a body, so null is passed instead of
            // serialized fields.
            return ExecuteRequestTransactionAsync("Unlock", "POST", null, responseFunc, token);
        }
        /// <summary>
        /// Set the AutoUnlockOverride relation
        /// </summary>
        public Task<IAutoUnlockOverride> SetAutoUnlockOverrideAsync(IAutoUnlockOverride value)
        {
            // PUT replaces an existing override. Use AddAutoUnlockOverrideAsync when there is none
            // yet.
            return this.UpdateDataRelation2Async<AutoUnlockOverride, IAutoUnlockOverride>("AutoUnlockOverride", "PUT", true, value);
        }

        /// <summary>
        /// Represents a AutoUnlockOverride field object with getter/setter for each field.
        /// </summary>
        public class AutoUnlockOverride : FieldObject, IAutoUnlockOverride
        {
            /// <summary>
            /// Get or set the Start field
            /// </summary>
            [Field("Start")]
            public DateTime Start
            {
                get => GetField<DateTime>();
                set => SetField(value);
            }

            /// <summary>
            /// Get or set the End field
            /// </summary>
            [Field("End")]
            public DateTime End
            {
                get => GetField<DateTime>();
                set => SetField(value);
            }

            /// <summary>
            /// Get or set the IsUnlocking field
            /// </summary>
            [Field("IsUnlocking")]
            public bool IsUnlocking
            {
                // IsUnlocking is a field of the override that the client can write, not a status
                // reported by the door.
                get => GetField<bool>();
                set => SetField(value);
            }

            /// <summary>
            /// Sets every field to a default so a new override serializes in full. Start and End at
            /// DateTime.MinValue mean no window has been chosen. Set both before sending it.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Start and End are DateTime values passed on without a check, so nothing here
                // makes sure End comes after Start.
                SetField("Start", DateTime.MinValue);
                SetField("End", DateTime.MinValue);
                SetField("IsUnlocking", false);
            }
        }
    }
}
