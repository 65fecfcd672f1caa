using System;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.General.Converters;

/// <summary>
/// The states of an alarm instance the alarm list names: every state but the plain active one,
/// which needs no label.
/// </summary>
internal static class AlarmStates
{
    public const string Active = "Active";
    public const string Acknowledged = "Acknowledged";
    public const string Investigating = "Investigating";
    public const string AcknowledgeRequired = "AcknowledgeRequired";

    public static bool Is(string state, string expected) => string.Equals(state, expected, StringComparison.OrdinalIgnoreCase);
}

/// <summary>
/// Shows the state label of an instance unless it is plainly active (or has no state).
/// </summary>
public sealed class AlarmStateToVisibilityConverter : ValueConverter<string, bool>
{
    public override bool Convert(string value) => !string.IsNullOrEmpty(value) && !AlarmStates.Is(value, AlarmStates.Active);
}

/// <summary>
/// The words shown for the state of an instance.
/// </summary>
public sealed class AlarmStateToLabelConverter : ValueConverter<string, string>
{
    public override string Convert(string value) => value switch
    {
        _ when AlarmStates.Is(value, AlarmStates.Acknowledged) => ResourcesProvider.GetString("STR_ACKNOWLEDGED"),
        _ when AlarmStates.Is(value, AlarmStates.Investigating) => ResourcesProvider.GetString("STR_MESSAGE_ALARMUNDERINVESTIGATION"),
        _ when AlarmStates.Is(value, AlarmStates.AcknowledgeRequired) => ResourcesProvider.GetString("STR_ACKNOWLEDGE_REQUIRED"),
        _ when AlarmStates.Is(value, AlarmStates.Active) => ResourcesProvider.GetString("STE_LABEL_ALARM_ACTIVE"),
        _ => value ?? string.Empty,
    };
}

/// <summary>
/// The color of the state label: green once acknowledged, orange while investigated, red while it
/// waits for an acknowledgement.
/// </summary>
public sealed class AlarmStateToColorConverter : ValueConverter<string, Color>
{
    public override Color Convert(string value) => value switch
    {
        _ when AlarmStates.Is(value, AlarmStates.Acknowledged) => Colors.ForestGreen,
        _ when AlarmStates.Is(value, AlarmStates.Investigating) => Colors.Orange,
        _ => Colors.Red,
    };
}
