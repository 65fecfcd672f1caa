/*
 * Maps an SDK event to a translucent priority color, chosen by its EventType string.
 * Normal-priority and low-priority types are listed by name. Every other type, including unknown
 * ones, gets the high-priority color.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Sdk.Rest.Client.Client.Event;

using System;
using System.Globalization;

namespace Lantedor.Mobile.AccessControl.Converters;

/// <summary>
///     Converts an event to its corresponding color.
/// </summary>
public sealed class EventToColorConverter : OneWayValueConverter
{
    /// <summary>
    ///     High priority event color.
    /// </summary>
    public static Color HighPriorityEventColor = Color.FromArgb("#80FF9900");

    /// <summary>
    ///     Normal priority event color.
    /// </summary>
    public static Color NormalPriorityEventColor = Color.FromArgb("#800088FF");

    /// <summary>
    ///     Low priority event color.
    /// </summary>
    public static Color LowPriorityEventColor = Color.FromArgb("#80666666");

    /// <inheritdoc />
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The as-cast gives null for null or for any value that is not an EventBase.
        var eventBaseItem = value as EventBase;
        if (eventBaseItem == null)
        {
            // Non-events get Transparent, not a priority color.
            return Colors.Transparent;
        }

        // The strings are matched exactly and case-sensitively. For example, "AccessGranted" gives
        // the normal color, "UserLoggedOn" gives the low color, and "accessgranted" or any
        // unlisted name falls to the default, high priority. A null EventType matches no constant
        // and also gives high priority. The three colors are public static fields that are not
        // readonly, so assigning one changes the result for every instance. Their 8-digit hex
        // strings start with the alpha byte 80, which makes each color half transparent.
        return eventBaseItem.EventType switch
        {
            "AccessGranted" or "AreaMaxOccupancyReached" or "AreaMaxOccupancyExceeded" or "AreaBelowMaxOccupancy"
                or "PeopleCountReset" or "InputTroubleOpen" or "InputTroubleShort"
                or "ExternalSystemSyncError" or "CustomEvent" => NormalPriorityEventColor,
            "InputStateTrouble"
                or "ApplicationConnected"
                or "AreaAntipassbackDisabledInvalidSettings"
                or "AreaAntipassbackDisabledMixedMode"
                or "AreaAntipassbackDisabledPerimeterOnElevator"
                or "AreaAntipassbackDisabledUnitOffline"
                or "AreaCardholderAdded"
                or "AreaCardholderRemoved"
                or "AreaFirstManIn"
                or "AreaLastManOut"
                or "AreaPeopleCountDisabledUnitOffline"
                or "AudioAnalyticsCustom"
                or "ExternalSystemSyncCompleted"
                or "ExternalSystemSyncPartiallyCompleted"
                or "ExternalSystemSyncStarted"
                or "HealthMonitoringEvent"
                or "MacroAborted"
                or "MacroCompleted"
                or "MacroStarted"
                or "UnitConnected"
                or "UnitInvalidConfiguration"
                or "UnitTemperatureAlarm"
                or "UserLoggedOn"
                or "UserLogonFailed"
                or "UserLoggedOff"
                or "VideoAnalyticsAdaptiveMotion"
                or "VideoAnalyticsAudioAlarm"
                or "VideoAnalyticsCrowdDetected"
                or "VideoAnalyticsDirectionAlarm"
                or "VideoAnalyticsFaceDetected"
                or "VideoAnalyticsFaceRecognized"
                or "VideoAnalyticsHeatMapChanged"
                or "VideoAnalyticsObjectConditionChange"
                or "VideoAnalyticsObjectCountChanged"
                or "VideoAnalyticsObjectCountReached"
                or "VideoAnalyticsObjectCrossedLine"
                or "VideoAnalyticsObjectDetected"
                or "VideoAnalyticsObjectDirectionChanged"
                or "VideoAnalyticsObjectEntered"
                or "VideoAnalyticsObjectExited"
                or "VideoAnalyticsObjectFall"
                or "VideoAnalyticsObjectFollowingRoute"
                or "VideoAnalyticsObjectInField"
                or "VideoAnalyticsObjectLoitering"
                or "VideoAnalyticsObjectLeft"
                or "VideoAnalyticsObjectMerged"
                or "VideoAnalyticsObjectRun"
                or "VideoAnalyticsObjectSlide"
                or "VideoAnalyticsObjectSplit"
                or "VideoAnalyticsObjectVelocityChanged"
                or "VideoAnalyticsObjectStopped"
                or "VideoAnalyticsObjectRemoved"
                or "VideoAnalyticsTailgating"
                or "VideoAnalyticsTampering"
                or "VideoAnalyticsTamperingOff"
                or "VideoAnalyticsTemperatureDetectionOn"
                or "VideoAnalyticsTemperatureDetectionOff"
                or "VideoAnalyticsUndefined"
                or "ZoneArmed"
                or "ZoneDeadBoltLocked"
                or "ZoneDeadBoltUnlocked"
                or "ZoneDisarmed"
                or "ZoneGlassBreak"
                or "ZoneKnobInplace"
                or "ZoneKnobRotated"
                or "ZoneLockReleased"
                or "ZoneLockSecured"
                or "ZoneWindowClosed"
                or "ZoneWindowOpened"
                or "Warning" => LowPriorityEventColor,
            _ => HighPriorityEventColor
        };
    }
}
