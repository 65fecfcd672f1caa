using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts the arming state of an intrusion area to color.
/// </summary>
public sealed class AreaArmedStateToColorConverter : StateToColorConverter<ArmingStateId>
{
    /// <inheritdoc/>
    protected override string GetColorName(ArmingStateId? state)
    {
        // Armed areas (arming or disarming disabled: the same states) show as active, an area being armed or not ready as in trouble.
        return state switch
        {
            ArmingStateId.Disarmed => "Normal",
            ArmingStateId.MasterArmed => "Active",
            ArmingStateId.PerimeterArmed => "Active",
            ArmingStateId.Arming => "Trouble",
            ArmingStateId.NotAllInputsDevicesAreInNormalState => "Trouble",
            ArmingStateId.Unknown => "Unavailable",
            _ => "ForegroundColor"
        };
    }
}
