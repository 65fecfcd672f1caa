using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Workspace.RestWrappers.Entities;

/// <summary>
/// An intrusion input with its states read as enumerations.
/// </summary>
public class IntrusionInputDeviceEntityWrapper : IntrusionInputDeviceEntity
{
    /// <summary>
    /// Initializes a new instance of the <see cref="IntrusionInputDeviceEntityWrapper"/> class from
    /// the input it copies.
    /// </summary>
    public IntrusionInputDeviceEntityWrapper(IIntrusionInputDeviceEntity entity)
        : base(entity)
    {
    }

    /// <summary>
    /// Gets the alarm state; <see cref="AlarmStateId.Normal"/> when unknown.
    /// </summary>
    public AlarmStateId AlarmStateId => Enum.TryParse(AlarmState, out AlarmStateId id) ? id : AlarmStateId.Normal;

    /// <summary>
    /// Gets the input state; <see cref="InputStateId.NotDefined"/> when unknown.
    /// </summary>
    public InputStateId InputStateId => Enum.TryParse(InputState, out InputStateId id) ? id : InputStateId.NotDefined;

    /// <summary>
    /// Gets whether the input is in alarm.
    /// </summary>
    public bool IsAlarmActive => AlarmStateId != AlarmStateId.Normal;

    /// <summary>
    /// Gets whether the input is bypassed.
    /// </summary>
    public BypassStateId BypassStateId => Enum.TryParse(BypassedState, out BypassStateId id) ? id : BypassStateId.NotBypassed;

    /// <summary>
    /// Gets whether the input is bypassed.
    /// </summary>
    public bool IsBypassed => BypassStateId == BypassStateId.Bypassed;

    /// <summary>
    /// Gets whether the input needs attention: in alarm, bypassed, or in a state other than normal.
    /// </summary>
    public bool IsInAbnormalState => AlarmStateId != AlarmStateId.Normal || IsBypassed || !string.Equals(InputState, nameof(InputStateId.Normal), StringComparison.Ordinal);
}
