using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts the alarm state of an intrusion area or device to color.
/// </summary>
public sealed class AlarmStateToColorConverter : StateToColorConverter<AlarmStateId>
{
    /// <inheritdoc/>
    protected override string GetColorName(AlarmStateId? state)
    {
        // An entry delay shows as trouble; the alarm itself as active.
        return state switch
        {
            AlarmStateId.Normal => "Normal",
            AlarmStateId.InAlarm => "Active",
            AlarmStateId.InValidityAlarm => "Active",
            AlarmStateId.InTimedAlarm => "Trouble",
            _ => "ForegroundColor"
        };
    }
}
