namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject DoorTemplate.
/// </summary>
/// <remarks>
/// Generated from: DoorTemplate.cs
/// 
/// The implementation is <see cref="DoorTemplateEntity"/>.
/// </remarks>
public interface IDoorTemplateEntity : IEntity
{
/// <summary>
/// Gets or sets a behavior when the door is forced open.
/// </summary>
    [Field("DoorForcedBehavior")]
        string DoorForcedBehavior { get; set; }
/// <summary>
/// Gets or sets a behavior when the door is held open.
/// </summary>
    [Field("DoorHeldBehavior")]
        string DoorHeldBehavior { get; set; }
/// <summary>
/// Gets or sets the amount of time in seconds a door will remain open before triggering the &quot;Door held open&quot; alarm.
/// </summary>
    [Field("DoorHeldOpenDelay")]
        uint DoorHeldOpenDelay { get; set; }
/// <summary>
/// Gets or sets the amount of time in seconds, before relocking the door.
/// </summary>
    [Field("DoorRelockDelay")]
        uint DoorRelockDelay { get; set; }
/// <summary>
/// Gets or sets a value that indicates whether the door should be relocked when it's closed again.
/// </summary>
    [Field("DoorRelockOnClose")]
        bool DoorRelockOnClose { get; set; }
/// <summary>
/// Gets or sets a value indicating whether monitor or control the visitors on site rules on the alpha side.
/// </summary>
    [Field("EnforceVisitorEscortRulesAlphaSide")]
        bool EnforceVisitorEscortRulesAlphaSide { get; set; }
/// <summary>
/// Gets or sets a value indicating whether monitor or control the visitors on site rules on the beta side.
/// </summary>
    [Field("EnforceVisitorEscortRulesBetaSide")]
        bool EnforceVisitorEscortRulesBetaSide { get; set; }
/// <summary>
/// Gets or sets the time in seconds a cardholder which has an extended access right has to pass the door.
/// </summary>
    [Field("ExtendedEntryTime")]
        uint ExtendedEntryTime { get; set; }
/// <summary>
/// Gets or sets the grant time in seconds for people with disabilities or other special needs.
/// </summary>
    [Field("ExtendedGrantTime")]
        uint ExtendedGrantTime { get; set; }
/// <summary>
/// Gets or sets a value indicating whether to unlock the door &quot;from the inside&quot;.
/// </summary>
    [Field("GrantOnRex")]
        bool GrantOnRex { get; set; }
/// <summary>
/// Gets or sets the universal interface module device definition GUID.
/// </summary>
    [Field("InterfaceModuleDeviceDefinition")]
        Guid InterfaceModuleDeviceDefinition { get; set; }
/// <summary>
/// Gets or sets a value indicating whether enable or not the access rules.
/// </summary>
    [Field("IsAccessRulesEnabled")]
        bool IsAccessRulesEnabled { get; set; }
/// <summary>
/// Gets or sets a value indicating whether activate or not the default template.
/// </summary>
    [Field("IsDefault")]
        bool IsDefault { get; set; }
/// <summary>
/// Gets or sets a value indicating whether enable or not the door properties.
/// </summary>
    [Field("IsDoorPropertiesEnabled")]
        bool IsDoorPropertiesEnabled { get; set; }
/// <summary>
/// Gets or sets a value indicating whether enable or not the hardware mapping.
/// </summary>
    [Field("IsHardwareMappingEnabled")]
        bool IsHardwareMappingEnabled { get; set; }
/// <summary>
/// Gets or sets a value indicating whether enable or not the hardware settings.
/// </summary>
    [Field("IsHardwareSettingsEnabled")]
        bool IsHardwareSettingsEnabled { get; set; }
/// <summary>
/// Gets or sets a value indicating whether access is mask/disabled when the door is unlocked by schedule.
/// </summary>
    [Field("MaskAccessWhenUnlockedBySchedule")]
        bool MaskAccessWhenUnlockedBySchedule { get; set; }
/// <summary>
/// Gets or sets a value indicating whether door open too long is mask/disabled when the door is unlocked by schedule.
/// </summary>
    [Field("MaskDoorOpenTooLongWhenUnlockedBySchedule")]
        bool MaskDoorOpenTooLongWhenUnlockedBySchedule { get; set; }
/// <summary>
/// Gets or sets the maximum number of milliseconds after a EPS which a door unlocks.
/// </summary>
    [Field("MaximumDelayBetweenSwipes")]
        uint MaximumDelayBetweenSwipes { get; set; }
/// <summary>
/// Gets or sets the time in seconds how long the door stays unlocked, when a Cardholder with a standard access right unlocks the door.
/// </summary>
    [Field("NormalEntryTime")]
        uint NormalEntryTime { get; set; }
/// <summary>
/// Gets or sets the time in seconds how long the door is locked open.
/// </summary>
    [Field("NormalGrantTime")]
        uint NormalGrantTime { get; set; }
/// <summary>
/// Gets or sets the amount of time in seconds, after which a free exit request (REX) has to be issued by a person, to prevent a door open too long.
/// </summary>
    [Field("RexHoldOffAfterClosedDelay")]
        uint RexHoldOffAfterClosedDelay { get; set; }
/// <summary>
/// Gets or sets the amount of time in seconds, after which a free exit request (REX) has to be issued by a person, to prevent a door open too long.
/// </summary>
    [Field("RexHoldOffAfterGrantDelay")]
        uint RexHoldOffAfterGrantDelay { get; set; }
/// <summary>
/// Gets or sets a value indicating whether request to exit holdup alarm until door opens.
/// </summary>
    [Field("RexHoldoffWhileOpened")]
        bool RexHoldoffWhileOpened { get; set; }

/// <summary>
/// Gets the Door Template Access Points asynchronously.
/// </summary>
        Task<ObservableCollection<IAccessPointsInfo>> GetAccessPointsAsync();
/// <summary>
/// Gets the Door Template Access Rules asynchronously.
/// </summary>
        Task<ObservableCollection<IAccessRulesConfig>> GetAccessRulesAsync();
/// <summary>
/// Gets the Door Entity linked to this Door Template asynchronously.
/// </summary>
        Task<ObservableCollection<IEntity>> GetAppliedDoorsAsync(
            IQueryFilter? query = default);
/// <summary>
/// Apply a template on a door asynchronously.
/// </summary>
        Task<IRestResponse> ApplyAsync(
            Guid doorGuid,
            Guid unitGuid,
            Guid interfaceGuid,
            CancellationToken? token = default);
/// <summary>
/// Gets the Card and Pin Settings of this Door Template asynchronously.
/// </summary>
        Task<ObservableCollection<ICardAndPinSetting>> GetCardAndPinSettingsAsync();}
