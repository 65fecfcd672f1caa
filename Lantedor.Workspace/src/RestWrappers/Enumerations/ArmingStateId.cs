using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Workspace.RestWrappers.Enumerations;

/// <summary>
/// The arming state of an intrusion area, named as Security Center reports it. The area widget
/// knows an armed area by what it no longer allows: master armed is <see cref="ArmingDisabled"/>
/// and perimeter armed <see cref="DisarmingDisabled"/>, so each pair shares one value, text and colour.
/// </summary>
public enum ArmingStateId
{
    /// <summary>The state is not known.</summary>
    [StateColor(0)]
    Unknown,

    /// <summary>Disarmed.</summary>
    [Text("STE_LABEL_DISARMED_READY_TO_ARM", true)]
    [StateColor(1, "#FF43A047")]
    Disarmed,

    /// <summary>Being armed (exit delay running).</summary>
    [Text("STE_LABEL_ARMING", true)]
    [StateColor(2, "#FFFB8C00")]
    Arming,

    /// <summary>Armed (master).</summary>
    [Text("STE_LABEL_MASTER_ARMED", true)]
    [StateColor(3, "#FFE53935")]
    MasterArmed,

    /// <summary>Perimeter armed.</summary>
    [Text("STE_LABEL_PERIMETER_ARMED", true)]
    [StateColor(4, "#FFE53935")]
    PerimeterArmed,

    /// <summary>Disarmed, and some inputs aren't normal so it can't be armed.</summary>
    [Text("STE_LABEL_DISARMED_NOT_READY", true)]
    [StateColor(5, "#FFFDD835")]
    NotAllInputsDevicesAreInNormalState,

    /// <summary>Master armed, by the name the widget offers the armed actions to (disarm, trigger).</summary>
    [Text("STE_LABEL_MASTER_ARMED", true)]
    [StateColor(3, "#FFE53935")]
    ArmingDisabled = MasterArmed,

    /// <summary>Perimeter armed, by the name the widget offers the armed actions to (disarm, master arm).</summary>
    [Text("STE_LABEL_PERIMETER_ARMED", true)]
    [StateColor(4, "#FFE53935")]
    DisarmingDisabled = PerimeterArmed,
}
