namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Door.
/// </summary>
/// <remarks>
/// Generated from: Door.cs
/// 
/// The implementation is <see cref="DoorEntity"/>.
/// </remarks>
public interface IDoorEntity : IEntity
{
/// <summary>
/// Gets or sets a behavior in case of a forced open.
/// </summary>
    [Field("DoorForcedBehavior")]
    [FieldValidFlags(ValidFlags.Configuration)]
        string DoorForcedBehavior { get; set; }
/// <summary>
/// Gets or sets a behavior in case of a door held open.
/// </summary>
    [Field("DoorHeldBehavior")]
    [FieldValidFlags(ValidFlags.Configuration)]
        string DoorHeldBehavior { get; set; }
/// <summary>
/// Gets the door lock unit identifier.
/// </summary>
    [Field("DoorLock")]
    [FieldValidFlags(ValidFlags.Runtime)]
        Guid DoorLock { get; }
/// <summary>
/// Gets a value indicating whether the door is open or closed.
/// </summary>
    [Field("DoorOpened")]
    [FieldValidFlags(ValidFlags.ReadOnly)]
        bool DoorOpened { get; }
/// <summary>
/// Gets or sets the amount of time in seconds, before relocking the door.
/// </summary>
    [Field("DoorRelockDelay")]
    [FieldValidFlags(ValidFlags.Configuration)]
        uint DoorRelockDelay { get; set; }
/// <summary>
/// Gets or sets a value that indicates whether the door should be relocked when it's closed again.
/// </summary>
    [Field("DoorRelockOnClose")]
    [FieldValidFlags(ValidFlags.Configuration)]
        bool DoorRelockOnClose { get; set; }
/// <summary>
/// Gets the door sensor unit identifier.
/// </summary>
    [Field("DoorSensor")]
    [FieldValidFlags(ValidFlags.Runtime)]
        Guid DoorSensor { get; }
/// <summary>
/// Gets or sets the grant time in seconds for people with disabilities or other special needs.
/// </summary>
    [Field("EntrySensorExtendedGrantTime")]
    [FieldValidFlags(ValidFlags.Configuration)]
        uint EntrySensorExtendedGrantTime { get; set; }
/// <summary>
/// Gets or sets the grant time in seconds a cardholder with a standard access right has to enter the area.
/// </summary>
    [Field("EntrySensorStandardGrantTime")]
    [FieldValidFlags(ValidFlags.Configuration)]
        uint EntrySensorStandardGrantTime { get; set; }
/// <summary>
/// Gets or sets the grant time in seconds for people with disabilities or other special needs.
/// </summary>
    [Field("ExtendedGrantTime")]
    [FieldValidFlags(ValidFlags.Configuration)]
        uint ExtendedGrantTime { get; set; }
/// <summary>
/// Gets or sets the interface module unit identifier.
/// </summary>
    [Field("InterfaceModule")]
    [FieldValidFlags(ValidFlags.Configuration)]
        Guid InterfaceModule { get; set; }
/// <summary>
/// Gets a value indicating whether the door is locked or not.
/// </summary>
    [Field("IsLocked")]
    [FieldValidFlags(ValidFlags.ReadOnly)]
        bool IsLocked { get; }
/// <summary>
/// Gets a value indicating whether the door lock inputs are unsecured.
/// </summary>
    [Field("IsLockSensorUnsecured")]
    [FieldValidFlags(ValidFlags.ReadOnly)]
        bool IsLockSensorUnsecured { get; }
/// <summary>
/// Gets the state of forced &amp; held open alarm masking.
/// </summary>
    [Field("MaintenanceModeActive")]
    [FieldValidFlags(ValidFlags.Services)]
        bool MaintenanceModeActive { get; set; }
/// <summary>
/// Gets or sets the universal interface module unit identifier to be used if the door has been set in maintenance mode.
/// </summary>
    [Field("MainUnit")]
    [FieldValidFlags(ValidFlags.Configuration)]
        Guid MainUnit { get; set; }
/// <summary>
/// Gets a value indicating whether the door's manual station is pulled.
/// </summary>
    [Field("ManualStationPulled")]
    [FieldValidFlags(ValidFlags.ReadOnly)]
        bool ManualStationPulled { get; }
/// <summary>
/// Gets or sets a value indicating whether access is mask/disabled when the door is unlocked by schedule.
/// </summary>
    [Field("MaskAccessWhenUnlockedBySchedule")]
    [FieldValidFlags(ValidFlags.Configuration)]
        bool MaskAccessWhenUnlockedBySchedule { get; set; }
/// <summary>
/// Gets or sets a value indicating whether door open too long is mask/disabled when the door is unlocked by schedule.
/// </summary>
    [Field("MaskDoorOpenTooLongWhenUnlockedBySchedule")]
    [FieldValidFlags(ValidFlags.Configuration)]
        bool MaskDoorOpenTooLongWhenUnlockedBySchedule { get; set; }
/// <summary>
/// Gets or sets the maximum number of milliseconds after a person badges before assuming the begining of a forced open situation.
/// </summary>
    [Field("MaximumDelayBetweenSwipes")]
    [FieldValidFlags(ValidFlags.Configuration)]
        uint MaximumDelayBetweenSwipes { get; set; }
/// <summary>
/// Gets or sets the lock activation time in seconds (i.e. how long to unlock the door). This corresponds to the &quot;Unlock&quot; action in the &quot;Commands&quot; section on the Config Tool.
/// </summary>
    [Field("NormalGrantTime")]
    [FieldValidFlags(ValidFlags.Configuration)]
        uint NormalGrantTime { get; set; }
/// <summary>
/// Gets or sets the amount of time in seconds, after which a free exit request (REX) has to be issued by a person, to prevent a door open too long.
/// </summary>
    [Field("RexHoldOffAfterClosedDelay")]
    [FieldValidFlags(ValidFlags.Configuration)]
        uint RexHoldOffAfterClosedDelay { get; set; }
/// <summary>
/// Gets or sets the amount of time in seconds, after which a free exit request (REX) has to be issued by a person, to prevent a door open too long.
/// </summary>
    [Field("RexHoldOffAfterGrantDelay")]
    [FieldValidFlags(ValidFlags.Configuration)]
        uint RexHoldOffAfterGrantDelay { get; set; }
/// <summary>
/// Gets or sets a value indicating whether request to exit holdup alarm until door opens.
/// </summary>
    [Field("RexHoldoffWhileOpened")]
    [FieldValidFlags(ValidFlags.Configuration)]
        bool RexHoldoffWhileOpened { get; set; }
/// <summary>
/// Gets or sets a value indicating whether to unlock the door on a REX; if disabled, the door stays locked but a door open event is sent instead.
/// </summary>
    [Field("UnlockOnRex")]
    [FieldValidFlags(ValidFlags.Services)]
        bool UnlockOnRex { get; set; }

/// <summary>
/// Gets the door's access points asynchronously.
/// </summary>
[FieldValidFlags(ValidFlags.Runtime)]
        Task<ObservableCollection<IEntity>> GetAccessPointsAsync(
            IQueryFilter? query = default);
/// <summary>
/// Deletes the auto-unlock override asynchronously.
/// </summary>
        Task<IRestResponse> DeleteAutoUnlockOverrideAsync();
/// <summary>
/// Gets the auto-unlock override asynchronously.
/// </summary>
[FieldValidFlags(ValidFlags.Services)]
        Task<IAutoUnlockOverride> GetAutoUnlockOverrideAsync();
/// <summary>
/// Add auto-unlock override asynchronously.
/// </summary>
        Task<IAutoUnlockOverride> AddAutoUnlockOverrideAsync(
            IAutoUnlockOverride value);
/// <summary>
/// Gets the door's door sides asynchronously.
/// </summary>
[FieldValidFlags(ValidFlags.Runtime)]
        Task<ObservableCollection<IEntity>> GetDoorSidesAsync(
            IQueryFilter? query = default);
/// <summary>
/// Grants emergency REX to the door asynchronously.
/// </summary>
        Task<IRestResponse> EmergencyDoorGrantRexAsync(
            Guid unitId,
            CancellationToken? token = default);
/// <summary>
/// Resets the emergency situation asynchronously.
/// </summary>
        Task<IRestResponse> EmergencyDoorResetAsync(
            Guid unitId,
            CancellationToken? token = default);
/// <summary>
/// Postpone the door unlock actions asynchronously.
/// </summary>
        Task<IRestResponse> EmergencyDoorUnlockPostponeAsync(
            Guid unitId,
            CancellationToken? token = default);
/// <summary>
/// Gets the members of the door entity asynchronously.
/// </summary>
[FieldValidFlags(ValidFlags.DesignConfiguration)]
        Task<ObservableCollection<IEntity>> GetMembersAsync(
            IQueryFilter? query = default);
/// <summary>
/// Unlocks the door asynchronously.
/// </summary>
        Task<IRestResponse> UnlockAsync(
            CancellationToken? token = default);
/// <summary>
/// Sets auto-unlock override asynchronously.
/// </summary>
        Task<IAutoUnlockOverride> SetAutoUnlockOverrideAsync(
            IAutoUnlockOverride value);}
