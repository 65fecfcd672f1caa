/*
 * Turns an event, given either as an EventBase or as its event-type name, into the text a view
 * shows for it, for one-way bindings and for direct calls from code. The binding entry point sorts
 * the incoming value by its runtime type and hands it to one of two static overloads. The
 * EventBase overload only unwraps the EventType string and passes it on to the string overload.
 * The string overload does all the mapping: known type names resolve to a resource key through
 * ResourcesProvider.GetString, a few return fixed English text, and unknown names come back
 * unchanged. No state is shared between calls, so the methods can be called in any order and from
 * any caller.
 */
using System;
using System.Globalization;

using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Event;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Derives from OneWayValueConverter, so only the forward Convert is overridden here; the
    /// static overloads below are public so code outside a binding can get the same text without
    /// building a converter instance.
    /// </summary>
    public sealed class EventToFriendlyNameConverter : OneWayValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts an event type to a friendly name
        /// </summary>
        /// <param name="value"><see cref="EventBase"/> or event type string to convert.</param>
        /// <param name="targetType">Type requested.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>Returns a string with the friendly name of the event type.</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The empty property pattern matches only a non-null reference, so this branch is
            // taken both when value is null and when it is some other type. The EventBase test
            // runs first, and the string test is tried only after it fails.
            if ((value as EventBase) is not { } evt)
            {
                // Reached for null or for anything that is not an EventBase; a plain string is
                // treated as an event-type name. For example, binding directly to a string
                // property holding "DoorOpen" lands here rather than needing an event object.
                if ((value as string) is not { } evtById)
                {
                    // Null, numbers, enums or any other object end here as an empty string, so the
                    // bound text stays blank instead of showing the object's ToString output. The
                    // targetType, parameter and culture arguments play no part in any branch.
                    return string.Empty;
                }
                else
                {
                    // An empty string is not filtered out here; it matches no case in the switch
                    // and so comes back as an empty string through the default branch.
                    return EventToFriendlyNameConverter.Convert(evtById);
                }
            }
            else
            {
                // An event object goes through the EventBase overload, which reads its EventType
                // and ends in the same switch, so an EventBase and its type name always give the
                // same text.
                return EventToFriendlyNameConverter.Convert(evt);
            }
        }

        #endregion

        /// <summary>
        /// Entry point for code that already holds an event. It adds a null guard and then defers
        /// entirely to the string overload, so new mappings only ever need to be added there.
        /// </summary>
        public static string Convert(EventBase evt)
        {
            // This guard matters for direct callers; the binding path never passes null here,
            // because the pattern match above already sends null to the string test.
            if (evt == null)
            {
                return string.Empty;
            }
            // If EventType itself is null, the switch matches no case and the default branch
            // returns that null, so this overload can return null even though a null event gives
            // an empty string.
            return EventToFriendlyNameConverter.Convert(evt.EventType);
        }

        /// <summary>
        /// Maps an event-type name to display text by exact, case-sensitive string comparison:
        /// "DoorOpen" matches, but "dooropen" or "DoorOpen " with a trailing space fall to the
        /// default branch and are returned as given. Each case is a single return, so order between
        /// cases has no effect and a name can appear in only one case.
        /// </summary>
        public static string Convert(string evtType)
        {
            // Cases are grouped by the prefix of the type name: alarms, door, area, access,
            // cardholder, camera, archiving, archiver and video analytics. The resource keys do
            // not always follow the case names, so the key a case returns must be read from the
            // case itself rather than derived from its name.
            switch (evtType)
            {
                // Most cases read an STE_ prefixed key, while a few, such as this group of alarm
                // cases, read STR_ prefixed keys from the same ResourcesProvider; both kinds are
                // looked up the same way.
                case "ManualAction":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_MANUALACTIONEXECUTE");
                case "AlarmTriggered":
                    return ResourcesProvider.GetString("STR_MESSAGE_ALARM_TRIGGERED");
                case "AlarmAcknowledged":
                    return ResourcesProvider.GetString("STR_MESSAGE_ALARMACKNOWLEDGED");
                // This case reads an STE_ key while the alarm cases on either side read STR_ keys,
                // so a rename of the alarm resources must be checked against each case, not only
                // against one key family.
                case "AlarmAcknowledgedAlternate":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ALARM_NACK");
                case "AlarmConditionCleared":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ALARM_CONDITION_CLEARED");
                case "AlarmContextChanged":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ALARM_CONTEXT_CHANGED");
                // The returned key name does not repeat the case name here, which is why changes
                // to keys have to be made case by case rather than with a search on the event
                // name.
                case "AlarmForciblyAcked":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ALARM_FORCIBLY_CLEARED");
                case "AlarmInvestigating":
                    return ResourcesProvider.GetString("STR_MESSAGE_ALARMUNDERINVESTIGATION");
                // Door cases start here. Several of them share resource keys with other cases
                // further down, so editing a door resource can change the text of more than one
                // event type.
                case "DoorScheduledLock":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_SCHEDULED_LOCK");
                // Reads the DOOR_FORCEOPEN key, while the case named DoorForcedOpen below reads a
                // different key; the mapping is set here case by case and not by matching names.
                case "DoorManuallyUnlocked":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_FORCEOPEN");
                // Shares its resource key with DoorOpenWhileLockSecure below, so both event types
                // show the same text and a change to that resource affects both.
                case "DoorForcedOpen":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOROPENED_WHEN_LOCKED");
                case "DoorScheduledUnlock":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_SCHEDULED_UNLOCK");
                // This case and the DoorLock case below read the DEENERGIZED and ENERGIZED keys
                // rather than keys built from their own names.
                case "DoorUnlock":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DEENERGIZED");
                case "DoorLock":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ENERGIZED");
                case "DoorMaintenanceOn":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_MAINTENANCE_ON");
                case "DoorMaintenanceOff":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_MAINTENANCE_OFF");
                case "DoorClose":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_DOORCLOSE");
                // Second case that reads DOOROPENED_WHEN_LOCKED; it and DoorForcedOpen cannot be
                // told apart by their display text.
                case "DoorOpenWhileLockSecure":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOROPENED_WHEN_LOCKED");
                // The three door entry cases here reuse the same keys as the three cardholder
                // entry cases further down, for example DoorEntryAssumed and
                // CardholderEntryAssumed both read ENTRYASSUMED.
                case "DoorNoEntryDetected":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_NOENTRYDETECTED");
                case "DoorEntryAssumed":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ENTRYASSUMED");
                case "DoorEntryDetected":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ENTRYDETECTED");
                case "DoorOpen":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_DOOROPEN");
                case "DoorOpenedForTooLong":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_OPENEDFORTOOLONG");
                case "DoorPullStationActivated":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_PULLSTATIONACTIVATE");
                case "DoorPullStationNormal":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_PULLSTATIONNORMAL");
                // The REX on and off pair use two separate keys, so both states can be shown
                // differently in a list of events.
                case "DoorRexOn":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_REX");
                case "DoorRexOff":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_REX_OFF");
                case "DoorSupervisorInAccessRule":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_SUPERVISORIN_ACCESS_RULE");
                case "DoorSupervisorInUnlockingSchedule":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_SUPERVISORIN_UNLOCKING_SCHEDULE");
                case "DoorTamper":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_TAMPER");
                case "DoorWarningUnitOffline":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DOOR_WARNING_UNITOFFLINE");
                // An area case placed among the door cases; grouping in the switch is for reading
                // only and has no effect on matching.
                case "AreaSasDoorWithNoSensorConfigured":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_SAS_DOOR_NO_SENSOR_WARNING");
                // Access cases start here. Several of them share keys with cardholder cases:
                // AccessGranted with CardholderAccessGranted, AccessRefused with
                // CardholderAccessRefused, and AccessInactivePerson with CardholderInactive.
                case "AccessUnknownCredential":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_UNKNOWNCREDENTIAL");
                case "AccessGranted":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSGRANTED");
                case "AccessAbsentSupervisor":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_ABSENTSUPERVISOR");
                case "AccessAntipassbackViolation":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_ANTIPASSBACK");
                case "AccessExpiredCredential":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_EXPIREDCREDENTIAL");
                case "AccessCardAndPINTimeout":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_CARDANDPINTIMEOUT");
                case "AccessDeniedByAccessRule":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_INVALIDACCESSRULE");
                // Returns a fixed English sentence instead of a resource lookup, so this text
                // stays the same whatever language ResourcesProvider would supply for the other
                // cases.
                case "AccessEscortNotSupported":
                    return "Access denied: visitor escort not supported by this unit model";
                case "AccessInactiveCredential":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_INACTIVECREDENTIAL");
                case "AccessInactivePerson":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_INACTIVEPERSON");
                case "AccessInsufficientPrivileges":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_INSUFFICIENTPRIVILEGES");
                case "AccessInvalidPin":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_INVALIDPIN");
                case "AccessLostCredential":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_LOSTCREDENTIAL");
                case "AccessNoAccessRuleAssigned":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_NOACCESSRULEASSIGNED");
                case "AccessOutOfSchedule":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_OUTOFSCHEDULE");
                // Reads the STR_ACCESS_DENIED key, the same key that CardholderAccessRefused uses
                // below.
                case "AccessRefused":
                    return ResourcesProvider.GetString("STR_ACCESS_DENIED");
                case "AccessSecondCardholderRequired":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_CARDHOLDERREQUIRED");
                case "AccessStolenCredential":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_STOLENCREDENTIAL");
                case "AccessUnassignedCredential":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_UNASSIGNEDCREDENTIAL");
                case "AccessValidCardInactivePIN":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_VALIDCARDINACTIVEPIN");
                case "AccessValidCardInvalidPin":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_VALIDCARDINVALIDPIN");
                // Another area case placed among the access cases, mapped to its own SAS key.
                case "AreaSasFreeAccessWarning":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_SAS_FREEACCESS_WARNING");
                // Like AccessEscortNotSupported, this returns fixed English text rather than
                // calling ResourcesProvider.GetString.
                case "CompanionVisitorDenied":
                    return "Access denied: Companion was denied";
                case "AccessEscortRequired":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_ESCORTREQUIRED");
                case "AreaMaxOccupancyReached":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSPOINT_MAXOCCUPANCY");
                // Cardholder cases start here; most of them reuse keys already read by access or
                // door cases, so they show the same text as those events.
                case "CardholderAccessGranted":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ACCESSGRANTED");
                case "CardholderAccessRefused":
                    return ResourcesProvider.GetString("STR_ACCESS_DENIED");
                // Reads the plain ANTIPASSBACK key, which is a different key from the
                // ACCESSPOINT_ANTIPASSBACK key used by AccessAntipassbackViolation above.
                case "CardholderAntipassback":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ANTIPASSBACK");
                case "CardholderDuressPinEntered":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_DURESSPINENTERED");
                case "CardholderEntryAssumed":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ENTRYASSUMED");
                case "CardholderEntryDetected":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_ENTRYDETECTED");
                // Reads INACTIVEPERSON, the same key as AccessInactivePerson.
                case "CardholderInactive":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_INACTIVEPERSON");
                case "CardholderNoEntryDetected":
                    return ResourcesProvider.GetString("STE_EVENT_TYPE_NAME_NOENTRYDETECTED");
                // Reads a key under the STE_EVENT_CARDHOLDER prefix and does not share it with any
                // other case.
                case "CardholderWalkthrough":
                    return ResourcesProvider.GetString("STE_EVENT_CARDHOLDER_NAME_WALKTHROUGH");
                // Camera cases start here and use STE_EVENT_CAMERA keys; none of the camera keys
                // in this group is shared with another case.
                case "CameraPlaybackBookmarkAdded":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_NAME_PLAYBACKBOOKMARK");
                case "CameraEdgeRecordingCommandTimeout":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_EDGERECORDING_COMMAND_TIMEOUT");
                case "CameraEdgestorageFailure":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_EDGESTORAGE_FAILURE");
                case "CameraLiveBookmarkAdded":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_NAME_LIVEBOOKMARK");
                // CameraMotion, CameraMotionOn and CameraMotionOff are three separate names mapped
                // to three separate keys.
                case "CameraMotion":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_MOTION");
                case "CameraMotionOn":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_NAME_MOTIONON");
                case "CameraMotionOff":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_NAME_MOTIONOFF");
                // Archive file and queue cases read camera-prefixed keys even though their names
                // start with Archive.
                case "ArchiveFileDeleted":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_ARCHIVEFILEDELETED");
                case "ArchivingQueueFull":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_ARCHIVING_QUEUE_FULL");
                case "CameraNotArchiving":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_NOT_ARCHIVING");
                case "CameraTransmissionLost":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_TRANSMISSION_LOST");
                case "CameraTransmissionRecovered":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_TRANSMISSION_RECOVERED");
                case "CameraRtpPacketsLost":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_RTP_PACKET_LOST");
                case "CameraMultipleSourceDetected":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_MULTIPLE_SOURCE");
                case "CameraRtpPacketLostRecovery":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_RTP_PACKET_LOST_RECOVERY");
                case "CameraSignalLost":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_NAME_SIGNAL_LOST");
                case "CameraSignalRecovered":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_NAME_SIGNAL_RECOVERED");
                case "CameraStartBlock":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_START_BLOCK");
                case "CameraStopBlock":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_STOP_BLOCK");
                // The archiving start and stop cases come in pairs by trigger: alarm, external
                // source, motion, manual and automatic, each pair with its own start and stop
                // keys.
                case "ArchivingStartedByAlarm":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_ALARMSTARTRECORDING");
                case "ArchivingStoppedByAlarm":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_ALARMSTOPRECORDING");
                case "ArchivingStartedByExternalSource":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_EXTERNALSTARTRECORDING");
                case "ArchivingStoppedByExternalSource":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_EXTERNALSTOPRECORDING");
                case "ArchivingStartedOnMotionEvent":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_MOTIONSTARTRECORDING");
                case "ArchivingStoppedOnMotionEvent":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_MOTIONSTOPRECORDING");
                case "ArchivingStartedManually":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_USERSTARTRECORDING");
                case "ArchivingStoppedManually":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_USERSTOPRECORDING");
                case "ArchivingStartedAutomatically":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_AUTOSTARTRECORDING");
                case "ArchivingStoppedAutomatically":
                    return ResourcesProvider.GetString("STE_EVENT_CAMERA_AUTOSTOPRECORDING");
                // Archiver cases start here and use STE_EVENT_ARCHIVER keys, each read by only one
                // case.
                case "ArchiverArchivingStopped":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_ARCHIVING_STOPPED");
                case "ArchiverCanWrite":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_CAN_WRITE");
                case "ArchiverDatabaseLost":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_DATABASE_LOST");
                case "ArchiverDatabaseRecovered":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_DATABASE_RECOVERED");
                case "ArchiverDiskChanged":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_DISK_CHANGED");
                case "ArchiverDiskFull":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_DISK_FULL");
                case "ArchiverDiskLoad":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_DISK_LOAD");
                case "ArchiverInvalidCustomEncryption":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_INVALID_CUSTOM_ENCRYPTION");
                case "ArchiverNoWrite":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_NO_WRITE");
                case "ArchiverNoWriteOnSpecifiedDisk":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_NO_WRITE_ON_SPECIFIED_DISK");
                // The three backup cases give started, succeeded and failed their own keys.
                case "ArchiverBackupStarted":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_BACKUPSTARTED");
                case "ArchiverBackupSucceeded":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_BACKUPSUCCEEDED");
                case "ArchiverBackupFailed":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_BACKUPFAILED");
                case "ArchiverProtectionThresholdExceeded":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_PROTECTIONTHRESHOLDEXCEEDED");
                case "ArchiverVrmConnectionFailure":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_VRMCONNECTIONFAILURE");
                case "ArchiverVrmConnectionAttempt":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_VRMCONNECTIONATTEMPT");
                // The key name is longer than the case name here, so looking the key up by the
                // event name alone would not find it.
                case "ArchiverPathTooLong":
                    return ResourcesProvider.GetString("STE_EVENT_ARCHIVER_ARCHIVE_FOLDER_PATH_TOO_LONG");
                // Video analytics cases start here and continue to the end of the switch, each
                // with its own STE_EVENT_VIDEOANALYTICS key.
                case "VideoAnalyticsLicensePlateInSight":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_IN_SIGHT");
                case "VideoAnalyticsLicensePlateOutofSight":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_OUT_OF_SIGHT");
                case "VideoAnalyticsLicensePlateReading":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_READING");
                case "VideoAnalyticsObjectConditionChange":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_CONDITION_CHANGE");
                case "VideoAnalyticsObjectCrossedLine":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_CROSSED_LINE");
                case "VideoAnalyticsObjectEntered":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_ENTERED");
                case "VideoAnalyticsObjectExited":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_EXITED");
                case "VideoAnalyticsObjectFall":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_FALL");
                case "VideoAnalyticsObjectFollowingRoute":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_FOLLOWING_ROUTE");
                case "VideoAnalyticsObjectInField":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_IN_FIELD");
                case "VideoAnalyticsObjectLeft":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_LEFT");
                case "VideoAnalyticsObjectLoitering":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_LOITERING");
                case "VideoAnalyticsObjectMerged":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_MERGED");
                case "VideoAnalyticsObjectRemoved":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_REMOVED");
                case "VideoAnalyticsObjectRun":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_RUN");
                case "VideoAnalyticsObjectSlide":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_SLIDE");
                case "VideoAnalyticsObjectSplit":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_SPLIT");
                case "VideoAnalyticsObjectStopped":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_STOPPED");
                case "VideoAnalyticsTailgating":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_TAILGATING");
                case "VideoAnalyticsTampering":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_TAMPERING");
                // VideoAnalyticsUndefined is a named case with its own key, so it is shown as
                // localized text and is not handled by the default branch.
                case "VideoAnalyticsUndefined":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_UNDEFINED");                    
                case "VideoAnalyticsAudioAlarm":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_AUDIO_ALARM");
                case "VideoAnalyticsTamperingOff":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_TAMPERING_OFF");
                case "VideoAnalyticsFaceDetected":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_FACE_DETECTED");
                case "VideoAnalyticsDirectionAlarm":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_DIRECTION_ALARM");
                // The temperature detection on and off pair use two separate keys.
                case "VideoAnalyticsTemperatureDetectionOn":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_TEMPERATURE_DETECTION_ON");
                case "VideoAnalyticsTemperatureDetectionOff":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_TEMPERATURE_DETECTION_OFF");
                case "VideoAnalyticsCrowdDetected":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_CROWD_DETECTED");
                case "VideoAnalyticsFaceRecognized":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_FACE_RECOGNIZED");
                case "VideoAnalyticsHeatMapChanged":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_HEAT_MAP_CHANGED");
                // The object detected, count changed, direction changed and velocity changed cases
                // are each mapped to their own key.
                case "VideoAnalyticsObjectDetected":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_DETECTED");
                case "VideoAnalyticsObjectCountChanged":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_COUNT_CHANGED");
                case "VideoAnalyticsObjectDirectionChanged":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_DIRECTION_CHANGED");
                case "VideoAnalyticsObjectVelocityChanged":
                    return ResourcesProvider.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_VELOCITY_CHANGED");
                // Any name not listed, including null and the empty string, is returned as it came
                // in. For example, "SomeNewEventType" is shown as "SomeNewEventType", so an event
                // type without a case still shows its raw name instead of a blank.
                default:
                    return evtType;
            }
        }
    }
}
