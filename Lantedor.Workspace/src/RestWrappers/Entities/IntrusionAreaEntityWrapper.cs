using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Workspace.RestWrappers.Entities;

/// <summary>
/// An intrusion area with its states read as enumerations and its capabilities as flags.
/// </summary>
public class IntrusionAreaEntityWrapper : IntrusionAreaEntity
{
    /// <summary>
    /// Initializes a new instance of the <see cref="IntrusionAreaEntityWrapper"/> class from the
    /// area it copies, with the area's privilege cache: the privileges its drawer asked for answer
    /// the wrapper's checks without a call to the server.
    /// </summary>
    public IntrusionAreaEntityWrapper(IIntrusionAreaEntity entity)
    {
        LoadFrom(entity);
    }

    /// <summary>
    /// Gets the alarm state; a silenced alarm is still <see cref="AlarmStateId.InAlarm"/> until acknowledged;
    /// <see cref="AlarmStateId.Normal"/> when unknown.
    /// </summary>
    public AlarmStateId AlarmStateId => Enum.TryParse(AlarmState, out AlarmStateId id) ? id : IsAreaAlarmSilenced ? AlarmStateId.InAlarm : AlarmStateId.Normal;

    /// <summary>
    /// Gets the arming state; <see cref="ArmingStateId.Unknown"/> when unknown.
    /// </summary>
    public ArmingStateId ArmingStateId => Enum.TryParse(ArmingState, out ArmingStateId id) ? id : ArmingStateId.Unknown;

    /// <summary>
    /// Gets whether the area is in alarm, entry delay included.
    /// </summary>
    public bool IsInAlarm => AlarmStateId != AlarmStateId.Normal;

    /// <summary>
    /// Gets whether the alarm of the area was silenced.
    /// </summary>
    public bool IsAreaAlarmSilenced => string.Equals(AlarmState, "Silenced", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Gets whether the area is being armed.
    /// </summary>
    public bool IsArming => ArmingStateId == ArmingStateId.Arming;

    /// <summary>Gets whether the area can be master armed with a delay.</summary>
    public bool HasDelayedMasterArmCapability => HasCapability("DelayedMasterArm");

    /// <summary>Gets whether the area can be perimeter armed with a delay.</summary>
    public bool HasDelayedPerimeterArmCapability => HasCapability("DelayedPerimeterArm");

    /// <summary>Gets whether the area can be master armed at once.</summary>
    public bool HasInstantMasterArmCapability => HasCapability("InstantMasterArm");

    /// <summary>Gets whether the area can be perimeter armed at once.</summary>
    public bool HasInstantPerimeterArmCapability => HasCapability("InstantPerimeterArm");

    /// <summary>Gets whether the arming delay can be chosen.</summary>
    public bool HasCanSpecifyDelayOnArmCapability => HasCapability("CanSpecifyDelayOnArm");

    /// <summary>
    /// Tells whether the capabilities (a comma separated list) hold the given one.
    /// </summary>
    private bool HasCapability(string capability)
    {
        var capabilities = Capabilities;
        if (string.IsNullOrEmpty(capabilities))
        {
            return false;
        }

        return capabilities
            .Split(new[] { ',', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .Any(c => string.Equals(c.Trim(), capability, StringComparison.OrdinalIgnoreCase));
    }
}
