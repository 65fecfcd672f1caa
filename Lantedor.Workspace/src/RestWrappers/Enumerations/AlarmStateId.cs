using Lantedor.Mobile.Core.Attributes;
using Lantedor.Resources;

namespace Lantedor.Workspace.RestWrappers.Enumerations;

/// <summary>
/// The alarm state of an intrusion area or device, named as Security Center reports it.
/// </summary>
public enum AlarmStateId
{
    /// <summary>No alarm.</summary>
    [Text("")]
    [StateColor(1)]
    Normal,

    /// <summary>In alarm.</summary>
    [Text("STE_LABEL_ALARM_ACTIVE", true)]
    [StateColor(2, "#FFE53935")]
    InAlarm,

    /// <summary>In alarm after the entry delay runs out.</summary>
    [Text("STE_LABEL_ALARM_ENTRY_DELAY", true)]
    [StateColor(3, "#FFFB8C00")]
    InTimedAlarm,

    /// <summary>In alarm, waiting for validation.</summary>
    [Text("STE_LABEL_ALARM_ACTIVE", true)]
    [StateColor(4, "#FFE53935")]
    InValidityAlarm,
}

/// <summary>
/// Texts of the alarm states.
/// </summary>
public static class AlarmStateIdExtensions
{
    /// <summary>
    /// Gets the text shown for the state; empty when there is no alarm.
    /// </summary>
    public static string ToText(this AlarmStateId alarmStateId) => alarmStateId switch
    {
        AlarmStateId.InAlarm or AlarmStateId.InValidityAlarm => ResourcesProvider.GetString("STE_LABEL_ALARM_ACTIVE"),
        AlarmStateId.InTimedAlarm => ResourcesProvider.GetString("STE_LABEL_ALARM_ENTRY_DELAY"),
        _ => string.Empty,
    };
}
