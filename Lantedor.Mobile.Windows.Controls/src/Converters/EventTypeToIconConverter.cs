/*
 * Maps a camera, door, access or analytics event type string to an Icons value. The shared static
 * Convert holds the whole mapping so that other converters can reuse it. The binding entry point
 * only checks that the bound value is a string before delegating to it.
 */
using System;
using System.Globalization;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class EventTypeToIconConverter : OneWayValueConverter
    {
        /// <summary>
        /// Returns a boxed Icons value for string input and null for anything else, including null,
        /// so a non-string binding shows no icon at all rather than the fallback icon.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The pattern test both rejects non-strings and null and binds the typed eventType
            // that the static overload needs.
            if (value is not string eventType)
                return null;

            return Convert(eventType);
        }

        /// <summary>
        /// Public and static so callers without a converter instance can map event types directly.
        /// For example, EventTypeToIconStringConverter calls it and then turns the result into a
        /// glyph string.
        /// </summary>
        public static Icons Convert(string eventType)
        {
            // String switch cases are matched exactly and case-sensitively. "DoorOpen" returns
            // Icons.Door, but "dooropen" or a name with extra spaces falls through to the default
            // icon.
            switch (eventType)
            {
                case "DoorScheduledLock":
                case "DoorManuallyUnlocked":
                case "DoorForcedOpen":
                case "DoorScheduledUnlock":
                case "DoorUnlock":
                case "DoorLock":
                case "DoorMaintenanceOn":
                case "DoorMaintenanceOff":
                case "DoorClose":
                case "DoorOpenWhileLockSecure":
                case "DoorNoEntryDetected":
                case "DoorEntryAssumed":
                case "DoorEntryDetected":
                case "DoorOpen":
                case "DoorOpenedForTooLong":
                case "DoorPullStationActivated":
                case "DoorPullStationNormal":
                case "DoorRexOn":
                case "DoorRexOff":
                case "DoorSupervisorInAccessRule":
                case "DoorSupervisorInUnlockingSchedule":
                case "DoorTamper":
                case "DoorWarningUnitOffline":
                case "AreaSasDoorWithNoSensorConfigured":
                // The door icon covers more than Door events. Access results, several Area
                // warnings and the companion-visitor denial all share it here.
                case "AccessUnknownCredential":
                case "AccessGranted":
                case "AccessAbsentSupervisor":
                case "AccessAntipassbackViolation":
                case "AccessExpiredCredential":
                case "AccessCardAndPINTimeout":
                case "AccessDeniedByAccessRule":
                case "AccessEscortNotSupported":
                case "AccessInactiveCredential":
                case "AccessInactivePerson":
                case "AccessInsufficientPrivileges":
                case "AccessInvalidPin":
                case "AccessLostCredential":
                case "AccessNoAccessRuleAssigned":
                case "AccessOutOfSchedule":
                case "AccessRefused":
                case "AccessSecondCardholderRequired":
                case "AccessStolenCredential":
                case "AccessUnassignedCredential":
                case "AccessValidCardInactivePIN":
                case "AccessValidCardInvalidPin":
                case "AreaSasFreeAccessWarning":
                case "CompanionVisitorDenied":
                case "AccessEscortRequired":
                case "AreaMaxOccupancyReached":
                    return Icons.Door;
                // Cardholder-prefixed events get the person icon even when the wording matches a
                // door-group entry. For example, "CardholderAccessGranted" gives Icons.Person
                // while "AccessGranted" gives Icons.Door.
                case "CardholderAccessGranted":
                case "CardholderAccessRefused":
                case "CardholderAntipassback":
                case "CardholderDuressPinEntered":
                case "CardholderEntryAssumed":
                case "CardholderEntryDetected":
                case "CardholderInactive":
                case "CardholderNoEntryDetected":
                case "CardholderWalkthrough":
                    return Icons.Person;
                // Both live and playback bookmark additions share one icon.
                case "CameraPlaybackBookmarkAdded":
                case "CameraLiveBookmarkAdded":
                    return Icons.Bookmark;
                // Plain motion events get the camera icon, while the motion-triggered archiving
                // events below get the video icon instead.
                case "CameraMotion":
                case "CameraMotionOn":
                case "CameraMotionOff":
                    return Icons.Camera;
                // Each archiving start and stop pair, whatever its trigger, maps to the same video
                // icon.
                case "ArchivingStartedOnMotionEvent":
                case "ArchivingStoppedOnMotionEvent":
                case "ArchivingStartedAutomatically":
                case "ArchivingStoppedAutomatically":
                case "ArchivingStartedByAlarm":
                case "ArchivingStoppedByAlarm":
                case "ArchivingStartedByExternalSource":
                case "ArchivingStoppedByExternalSource":
                case "ArchivingStartedManually":
                case "ArchivingStoppedManually":
                    return Icons.Video;
                case "VideoAnalyticsObjectCrossedLine":
                case "VideoAnalyticsAdaptiveMotion":
                case "VideoAnalyticsAudioAlarm":
                case "VideoAnalyticsCrowdDetected":
                case "VideoAnalyticsDirectionAlarm":
                case "VideoAnalyticsFaceDetected":
                case "VideoAnalyticsFaceRecognized":
                case "VideoAnalyticsHeatMapChanged":
                case "VideoAnalyticsLicensePlateInSight":
                // Each case label must match the incoming event text character for character,
                // including its capitalisation, or the event gets the default icon.
                case "VideoAnalyticsLicensePlateOutofSight":
                case "VideoAnalyticsLicensePlateReading":
                case "VideoAnalyticsObjectConditionChange":
                case "VideoAnalyticsObjectCountChanged":
                case "VideoAnalyticsObjectCountReached":
                case "VideoAnalyticsObjectDirectionChanged":
                case "VideoAnalyticsObjectDetected":
                case "VideoAnalyticsObjectEntered":
                case "VideoAnalyticsObjectExited":
                case "VideoAnalyticsObjectFall":
                case "VideoAnalyticsObjectFollowingRoute":
                case "VideoAnalyticsObjectInField":
                case "VideoAnalyticsObjectLeft":
                case "VideoAnalyticsObjectLoitering":
                case "VideoAnalyticsObjectMerged":
                case "VideoAnalyticsObjectRemoved":
                case "VideoAnalyticsObjectRun":
                case "VideoAnalyticsObjectSlide":
                case "VideoAnalyticsObjectStopped":
                case "VideoAnalyticsObjectSplit":
                case "VideoAnalyticsObjectVelocityChanged":
                case "VideoAnalyticsTailgating":
                case "VideoAnalyticsTampering":
                case "VideoAnalyticsTamperingOff":
                case "VideoAnalyticsTemperatureDetectionOff":
                case "VideoAnalyticsTemperatureDetectionOn":
                case "VideoAnalyticsUndefined":
                    return Icons.VideoAnalytics;
                // Any string not listed, including one that is empty or null, gets the alarm-sound
                // icon. Adding a new event type therefore needs its own case to get a specific
                // icon.
                default:
                    return Icons.AlarmSound;
            }
        }
    }
}
