namespace Lantedor.Workspace.RestWrappers.Enumerations;

/// <summary>
/// The arming state of an intrusion area, named as Security Center reports it.
/// </summary>
public enum ArmingStateId
{
    /// <summary>The state is not known.</summary>
    [StateColor(0)]
    Unknown,

    /// <summary>Disarmed.</summary>
    [StateColor(1, "#FF43A047")]
    Disarmed,

    /// <summary>Being armed (exit delay running).</summary>
    [StateColor(2, "#FFFB8C00")]
    Arming,

    /// <summary>Armed (master).</summary>
    [StateColor(3, "#FFE53935")]
    MasterArmed,

    /// <summary>Perimeter armed.</summary>
    [StateColor(4, "#FFE53935")]
    PerimeterArmed,

    /// <summary>Disarmed, and some inputs aren't normal so it can't be armed.</summary>
    [StateColor(5, "#FFFDD835")]
    NotAllInputsDevicesAreInNormalState,

    /// <summary>Arming isn't allowed.</summary>
    [StateColor(6, "#FF9E9E9E")]
    ArmingDisabled,

    /// <summary>Disarming isn't allowed.</summary>
    [StateColor(7, "#FF9E9E9E")]
    DisarmingDisabled,
}
