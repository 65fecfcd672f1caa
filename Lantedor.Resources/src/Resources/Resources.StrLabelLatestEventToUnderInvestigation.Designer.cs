namespace Lantedor.Resources.Resources;

public partial class Resources
{
	public static string STR_LABEL_LATEST_EVENT
	{
		get
		{
			return ResourceManager.GetString("STR_LABEL_LATEST_EVENT", resourceCulture);
		}
	}

	public static string STR_LABEL_OVERRIDE_UNLOCK_SCHEDULE
	{
		get
		{
			return ResourceManager.GetString("STR_LABEL_OVERRIDE_UNLOCK_SCHEDULE", resourceCulture);
		}
	}

	public static string STR_LABEL_PRESETS
	{
		get
		{
			return ResourceManager.GetString("STR_LABEL_PRESETS", resourceCulture);
		}
	}

	public static string STR_LABEL_REFUSE
	{
		get
		{
			return ResourceManager.GetString("STR_LABEL_REFUSE", resourceCulture);
		}
	}

	public static string STR_LABEL_SELECT_PRESET
	{
		get
		{
			return ResourceManager.GetString("STR_LABEL_SELECT_PRESET", resourceCulture);
		}
	}

	public static string STR_LABEL_SET_MAINTENANCE_MODE
	{
		get
		{
			return ResourceManager.GetString("STR_LABEL_SET_MAINTENANCE_MODE", resourceCulture);
		}
	}

	public static string Str_Language
	{
		get
		{
			return ResourceManager.GetString("Str_Language", resourceCulture);
		}
	}

	public static string STR_LAST_UPDATE
	{
		get
		{
			return ResourceManager.GetString("STR_LAST_UPDATE", resourceCulture);
		}
	}

	public static string STR_LICENCE_AGREEMENT
	{
		get
		{
			return ResourceManager.GetString("STR_LICENCE_AGREEMENT", resourceCulture);
		}
	}

	public static string STR_LIMIT_X_FAVORITES_REACHED
	{
		get
		{
			return ResourceManager.GetString("STR_LIMIT_X_FAVORITES_REACHED", resourceCulture);
		}
	}

	public static string STR_LIST_OPTIONS
	{
		get
		{
			return ResourceManager.GetString("STR_LIST_OPTIONS", resourceCulture);
		}
	}

	public static string STR_LIVE
	{
		get
		{
			return ResourceManager.GetString("STR_LIVE", resourceCulture);
		}
	}

	public static string STR_LIVE_STREAM
	{
		get
		{
			return ResourceManager.GetString("STR_LIVE_STREAM", resourceCulture);
		}
	}

	public static string STR_LOCATIONS
	{
		get
		{
			return ResourceManager.GetString("STR_LOCATIONS", resourceCulture);
		}
	}

	public static string STR_LOCKED
	{
		get
		{
			return ResourceManager.GetString("STR_LOCKED", resourceCulture);
		}
	}

	public static string STR_LOG_SEVERITY
	{
		get
		{
			return ResourceManager.GetString("STR_LOG_SEVERITY", resourceCulture);
		}
	}

	public static string STR_LOW_RESOLUTION
	{
		get
		{
			return ResourceManager.GetString("STR_LOW_RESOLUTION", resourceCulture);
		}
	}

	public static string STR_MAPS
	{
		get
		{
			return ResourceManager.GetString("STR_MAPS", resourceCulture);
		}
	}

	public static string STR_MAPS_ERROR_DEFAULTMAPACCESS
	{
		get
		{
			return ResourceManager.GetString("STR_MAPS_ERROR_DEFAULTMAPACCESS", resourceCulture);
		}
	}

	public static string STR_MAPS_ERROR_NODEFAULTMAP
	{
		get
		{
			return ResourceManager.GetString("STR_MAPS_ERROR_NODEFAULTMAP", resourceCulture);
		}
	}

	public static string STR_MAPS_ERROR_ONLYSUPPORTGEOLOCMAPS
	{
		get
		{
			return ResourceManager.GetString("STR_MAPS_ERROR_ONLYSUPPORTGEOLOCMAPS", resourceCulture);
		}
	}

	public static string STR_MAPS_ERROR_ONLYSUPPORTGEOREFMAPS
	{
		get
		{
			return ResourceManager.GetString("STR_MAPS_ERROR_ONLYSUPPORTGEOREFMAPS", resourceCulture);
		}
	}

	public static string STR_MAX_CAMERA_FRAMERATE
	{
		get
		{
			return ResourceManager.GetString("STR_MAX_CAMERA_FRAMERATE", resourceCulture);
		}
	}

	public static string STR_MAXIMUM_NB_RESULTS
	{
		get
		{
			return ResourceManager.GetString("STR_MAXIMUM_NB_RESULTS", resourceCulture);
		}
	}

	public static string STR_MEDIA_ROUTER_STREAM_NOT_FOUND
	{
		get
		{
			return ResourceManager.GetString("STR_MEDIA_ROUTER_STREAM_NOT_FOUND", resourceCulture);
		}
	}

	public static string STR_MESSAGE
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE", resourceCulture);
		}
	}

	public static string STR_MESSAGE_AC_SYNCHRONIZATION_ACTION
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_AC_SYNCHRONIZATION_ACTION", resourceCulture);
		}
	}

	public static string STR_MESSAGE_ALARM_TRIGGERED
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_ALARM_TRIGGERED", resourceCulture);
		}
	}

	public static string STR_MESSAGE_ALARMACKNOWLEDGED
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_ALARMACKNOWLEDGED", resourceCulture);
		}
	}

	public static string STR_MESSAGE_ALARMS_USER_NOT_RECIPIENT
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_ALARMS_USER_NOT_RECIPIENT", resourceCulture);
		}
	}

	public static string STR_MESSAGE_ALARMUNDERINVESTIGATION
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_ALARMUNDERINVESTIGATION", resourceCulture);
		}
	}

	public static string STR_MESSAGE_CHANGE_THREAT_LEVEL
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_CHANGE_THREAT_LEVEL", resourceCulture);
		}
	}

	public static string STR_MESSAGE_CONNECTION_LOST
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_CONNECTION_LOST", resourceCulture);
		}
	}

	public static string STR_MESSAGE_MACRO_STARTED
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_MACRO_STARTED", resourceCulture);
		}
	}

	public static string STR_MESSAGE_NO_EVENT_RECEIVED
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_NO_EVENT_RECEIVED", resourceCulture);
		}
	}

	public static string STR_MESSAGE_NO_THREAT_SET
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_NO_THREAT_SET", resourceCulture);
		}
	}

	public static string STR_MESSAGE_PLATEXADDED
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_PLATEXADDED", resourceCulture);
		}
	}

	public static string STR_MESSAGE_PRESETS_FAVORITES_FAILED_TO_UPDATE
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_PRESETS_FAVORITES_FAILED_TO_UPDATE", resourceCulture);
		}
	}

	public static string STR_MESSAGE_PRESETS_FAVORITES_UPDATED
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_PRESETS_FAVORITES_UPDATED", resourceCulture);
		}
	}

	public static string STR_MESSAGE_REMOVE_MAINTENANCE_MODE
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_REMOVE_MAINTENANCE_MODE", resourceCulture);
		}
	}

	public static string STR_MESSAGE_SENT
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_SENT", resourceCulture);
		}
	}

	public static string STR_MESSAGE_TOO_BIG
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_TOO_BIG", resourceCulture);
		}
	}

	public static string STR_MESSAGE_TRYING_TO_CONNECT
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_TRYING_TO_CONNECT", resourceCulture);
		}
	}

	public static string STR_MESSAGE_TRYING_TO_RESUME
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_TRYING_TO_RESUME", resourceCulture);
		}
	}

	public static string STR_MESSAGE_XEXECUTED
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_XEXECUTED", resourceCulture);
		}
	}

	public static string STR_MESSAGE_XFAILEDTOEXECUTE
	{
		get
		{
			return ResourceManager.GetString("STR_MESSAGE_XFAILEDTOEXECUTE", resourceCulture);
		}
	}

	public static string STR_METRIC
	{
		get
		{
			return ResourceManager.GetString("STR_METRIC", resourceCulture);
		}
	}

	public static string STR_MINUTE
	{
		get
		{
			return ResourceManager.GetString("STR_MINUTE", resourceCulture);
		}
	}

	public static string STR_MINUTES
	{
		get
		{
			return ResourceManager.GetString("STR_MINUTES", resourceCulture);
		}
	}

	public static string STR_MINUTES_AGO
	{
		get
		{
			return ResourceManager.GetString("STR_MINUTES_AGO", resourceCulture);
		}
	}

	public static string STR_MOBILE_SERVER_NOT_AVAILABLE
	{
		get
		{
			return ResourceManager.GetString("STR_MOBILE_SERVER_NOT_AVAILABLE", resourceCulture);
		}
	}

	public static string STR_MORE_ACTIONS
	{
		get
		{
			return ResourceManager.GetString("STR_MORE_ACTIONS", resourceCulture);
		}
	}

	public static string STR_NB_CAMERAS_PER_PAGE
	{
		get
		{
			return ResourceManager.GetString("STR_NB_CAMERAS_PER_PAGE", resourceCulture);
		}
	}

	public static string STR_NETWORK_TEST
	{
		get
		{
			return ResourceManager.GetString("STR_NETWORK_TEST", resourceCulture);
		}
	}

	public static string STR_NEW_DOOR_STATE
	{
		get
		{
			return ResourceManager.GetString("STR_NEW_DOOR_STATE", resourceCulture);
		}
	}

	public static string STR_NEW_PASSWORD
	{
		get
		{
			return ResourceManager.GetString("STR_NEW_PASSWORD", resourceCulture);
		}
	}

	public static string STR_NO
	{
		get
		{
			return ResourceManager.GetString("STR_NO", resourceCulture);
		}
	}

	public static string STR_NO_CAMERA_AVAILABLE
	{
		get
		{
			return ResourceManager.GetString("STR_NO_CAMERA_AVAILABLE", resourceCulture);
		}
	}

	public static string STR_NO_CERTIFICATE_RECEIVED
	{
		get
		{
			return ResourceManager.GetString("STR_NO_CERTIFICATE_RECEIVED", resourceCulture);
		}
	}

	public static string STR_NO_ENTITIES_SELECTED
	{
		get
		{
			return ResourceManager.GetString("STR_NO_ENTITIES_SELECTED", resourceCulture);
		}
	}

	public static string STR_NO_HOT_ACTIONS
	{
		get
		{
			return ResourceManager.GetString("STR_NO_HOT_ACTIONS", resourceCulture);
		}
	}

	public static string STR_NO_RECORDED_VIDEO
	{
		get
		{
			return ResourceManager.GetString("STR_NO_RECORDED_VIDEO", resourceCulture);
		}
	}

	public static string STR_NONE
	{
		get
		{
			return ResourceManager.GetString("STR_NONE", resourceCulture);
		}
	}

	public static string STR_NORESULTS
	{
		get
		{
			return ResourceManager.GetString("STR_NORESULTS", resourceCulture);
		}
	}

	public static string STR_NOT_ENOUGH_BANDWITH
	{
		get
		{
			return ResourceManager.GetString("STR_NOT_ENOUGH_BANDWITH", resourceCulture);
		}
	}

	public static string Str_Notifications
	{
		get
		{
			return ResourceManager.GetString("Str_Notifications", resourceCulture);
		}
	}

	public static string STR_NOTIFY_ME_FOR
	{
		get
		{
			return ResourceManager.GetString("STR_NOTIFY_ME_FOR", resourceCulture);
		}
	}

	public static string STR_NOW
	{
		get
		{
			return ResourceManager.GetString("STR_NOW", resourceCulture);
		}
	}

	public static string STR_OFFLINE
	{
		get
		{
			return ResourceManager.GetString("STR_OFFLINE", resourceCulture);
		}
	}

	public static string STR_OFFLINE_ENTITIES
	{
		get
		{
			return ResourceManager.GetString("STR_OFFLINE_ENTITIES", resourceCulture);
		}
	}

	public static string STR_OK
	{
		get
		{
			return ResourceManager.GetString("STR_OK", resourceCulture);
		}
	}

	public static string STR_OLD_PASSWORD
	{
		get
		{
			return ResourceManager.GetString("STR_OLD_PASSWORD", resourceCulture);
		}
	}

	public static string STR_ON
	{
		get
		{
			return ResourceManager.GetString("STR_ON", resourceCulture);
		}
	}

	public static string STR_ONLINE
	{
		get
		{
			return ResourceManager.GetString("STR_ONLINE", resourceCulture);
		}
	}

	public static string STR_OPENED
	{
		get
		{
			return ResourceManager.GetString("STR_OPENED", resourceCulture);
		}
	}

	public static string STR_OTHER_ACTIONS
	{
		get
		{
			return ResourceManager.GetString("STR_OTHER_ACTIONS", resourceCulture);
		}
	}

	public static string STR_OVERRIDE_DOOR
	{
		get
		{
			return ResourceManager.GetString("STR_OVERRIDE_DOOR", resourceCulture);
		}
	}

	public static string STR_PARTICIPATE_IN_THE_PROGRAM
	{
		get
		{
			return ResourceManager.GetString("STR_PARTICIPATE_IN_THE_PROGRAM", resourceCulture);
		}
	}

	public static string STR_PASSWORD
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD", resourceCulture);
		}
	}

	public static string STR_PASSWORD_CHANGED
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_CHANGED", resourceCulture);
		}
	}

	public static string STR_PASSWORD_DIFFER
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_DIFFER", resourceCulture);
		}
	}

	public static string STR_PASSWORD_DONT_MATCH
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_DONT_MATCH", resourceCulture);
		}
	}

	public static string STR_PASSWORD_EXPIRED
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_EXPIRED", resourceCulture);
		}
	}

	public static string STR_PASSWORD_LENGTH_CONSTRAINT
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_LENGTH_CONSTRAINT", resourceCulture);
		}
	}

	public static string STR_PASSWORD_MIN_LOWER_CHARS
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_MIN_LOWER_CHARS", resourceCulture);
		}
	}

	public static string STR_PASSWORD_MIN_NUM_CHARS
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_MIN_NUM_CHARS", resourceCulture);
		}
	}

	public static string STR_PASSWORD_MIN_SPECIAL_CHARS
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_MIN_SPECIAL_CHARS", resourceCulture);
		}
	}

	public static string STR_PASSWORD_MIN_UPPER_CHARS
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_MIN_UPPER_CHARS", resourceCulture);
		}
	}

	public static string STR_PASSWORD_WILL_EXPIRE_IN
	{
		get
		{
			return ResourceManager.GetString("STR_PASSWORD_WILL_EXPIRE_IN", resourceCulture);
		}
	}

	public static string STR_PAUSED
	{
		get
		{
			return ResourceManager.GetString("STR_PAUSED", resourceCulture);
		}
	}

	public static string STR_PLATES
	{
		get
		{
			return ResourceManager.GetString("STR_PLATES", resourceCulture);
		}
	}

	public static string STR_PLAYING
	{
		get
		{
			return ResourceManager.GetString("STR_PLAYING", resourceCulture);
		}
	}

	public static string STR_PLUS_DAY
	{
		get
		{
			return ResourceManager.GetString("STR_PLUS_DAY", resourceCulture);
		}
	}

	public static string STR_PLUS_DAYS
	{
		get
		{
			return ResourceManager.GetString("STR_PLUS_DAYS", resourceCulture);
		}
	}

	public static string STR_PLUS_HOUR
	{
		get
		{
			return ResourceManager.GetString("STR_PLUS_HOUR", resourceCulture);
		}
	}

	public static string STR_PLUS_HOURS
	{
		get
		{
			return ResourceManager.GetString("STR_PLUS_HOURS", resourceCulture);
		}
	}

	public static string STR_PLUS_MINUTES
	{
		get
		{
			return ResourceManager.GetString("STR_PLUS_MINUTES", resourceCulture);
		}
	}

	public static string STR_PLUS_SECONDS
	{
		get
		{
			return ResourceManager.GetString("STR_PLUS_SECONDS", resourceCulture);
		}
	}

	public static string STR_PREVENT_REDIRECTION
	{
		get
		{
			return ResourceManager.GetString("STR_PREVENT_REDIRECTION", resourceCulture);
		}
	}

	public static string STR_PRIORITY
	{
		get
		{
			return ResourceManager.GetString("STR_PRIORITY", resourceCulture);
		}
	}

	public static string STR_PRIVACY_POLICY
	{
		get
		{
			return ResourceManager.GetString("STR_PRIVACY_POLICY", resourceCulture);
		}
	}

	public static string STR_QUALITY
	{
		get
		{
			return ResourceManager.GetString("STR_QUALITY", resourceCulture);
		}
	}

	public static string STR_QUALITY_HIGH
	{
		get
		{
			return ResourceManager.GetString("STR_QUALITY_HIGH", resourceCulture);
		}
	}

	public static string STR_QUALITY_LOW
	{
		get
		{
			return ResourceManager.GetString("STR_QUALITY_LOW", resourceCulture);
		}
	}

	public static string STR_QUALITY_MEDIUM
	{
		get
		{
			return ResourceManager.GetString("STR_QUALITY_MEDIUM", resourceCulture);
		}
	}

	public static string STR_QUERY_TIMEOUT
	{
		get
		{
			return ResourceManager.GetString("STR_QUERY_TIMEOUT", resourceCulture);
		}
	}

	public static string STR_READING_ARCHIVES
	{
		get
		{
			return ResourceManager.GetString("STR_READING_ARCHIVES", resourceCulture);
		}
	}

	public static string STR_RECEIVED_ON
	{
		get
		{
			return ResourceManager.GetString("STR_RECEIVED_ON", resourceCulture);
		}
	}

	public static string STR_RECORDING
	{
		get
		{
			return ResourceManager.GetString("STR_RECORDING", resourceCulture);
		}
	}

	public static string STR_RECORDING_LOCKED
	{
		get
		{
			return ResourceManager.GetString("STR_RECORDING_LOCKED", resourceCulture);
		}
	}

	public static string STR_REFUSED_BY_LICENSE
	{
		get
		{
			return ResourceManager.GetString("STR_REFUSED_BY_LICENSE", resourceCulture);
		}
	}

	public static string STR_REMOTE
	{
		get
		{
			return ResourceManager.GetString("STR_REMOTE", resourceCulture);
		}
	}

	public static string STR_REMOVE_CAMERA
	{
		get
		{
			return ResourceManager.GetString("STR_REMOVE_CAMERA", resourceCulture);
		}
	}

	public static string STR_REMOVE_FAVORITE
	{
		get
		{
			return ResourceManager.GetString("STR_REMOVE_FAVORITE", resourceCulture);
		}
	}

	public static string STR_REMOVE_OVERRIDE
	{
		get
		{
			return ResourceManager.GetString("STR_REMOVE_OVERRIDE", resourceCulture);
		}
	}

	public static string STR_REMOVED_X_FROM_FAVORITES
	{
		get
		{
			return ResourceManager.GetString("STR_REMOVED_X_FROM_FAVORITES", resourceCulture);
		}
	}

	public static string STR_REPLY_SOMETHING
	{
		get
		{
			return ResourceManager.GetString("STR_REPLY_SOMETHING", resourceCulture);
		}
	}

	public static string STR_REPORTS
	{
		get
		{
			return ResourceManager.GetString("STR_REPORTS", resourceCulture);
		}
	}

	public static string STR_REQUEST_CANCELLED
	{
		get
		{
			return ResourceManager.GetString("STR_REQUEST_CANCELLED", resourceCulture);
		}
	}

	public static string STR_REQUEST_TIMED_OUT
	{
		get
		{
			return ResourceManager.GetString("STR_REQUEST_TIMED_OUT", resourceCulture);
		}
	}

	public static string STR_REQUESTING_ENCRYPTION
	{
		get
		{
			return ResourceManager.GetString("STR_REQUESTING_ENCRYPTION", resourceCulture);
		}
	}

	public static string STR_REQUESTING_LIVE_STREAM
	{
		get
		{
			return ResourceManager.GetString("STR_REQUESTING_LIVE_STREAM", resourceCulture);
		}
	}

	public static string STR_REQUESTING_PLAYBACK_STREAM
	{
		get
		{
			return ResourceManager.GetString("STR_REQUESTING_PLAYBACK_STREAM", resourceCulture);
		}
	}

	public static string STR_RESET
	{
		get
		{
			return ResourceManager.GetString("STR_RESET", resourceCulture);
		}
	}

	public static string STR_RESET_TO_DEFAULT
	{
		get
		{
			return ResourceManager.GetString("STR_RESET_TO_DEFAULT", resourceCulture);
		}
	}

	public static string STR_RESUMING_PLAYBACK_STREAM
	{
		get
		{
			return ResourceManager.GetString("STR_RESUMING_PLAYBACK_STREAM", resourceCulture);
		}
	}

	public static string STR_REWINDING
	{
		get
		{
			return ResourceManager.GetString("STR_REWINDING", resourceCulture);
		}
	}

	public static string STR_SAVE
	{
		get
		{
			return ResourceManager.GetString("STR_SAVE", resourceCulture);
		}
	}

	public static string STR_SEARCH
	{
		get
		{
			return ResourceManager.GetString("STR_SEARCH", resourceCulture);
		}
	}

	public static string STR_SEARCHING_ARCHIVES
	{
		get
		{
			return ResourceManager.GetString("STR_SEARCHING_ARCHIVES", resourceCulture);
		}
	}

	public static string STR_SECONDS_AGO
	{
		get
		{
			return ResourceManager.GetString("STR_SECONDS_AGO", resourceCulture);
		}
	}

	public static string STR_SECURITYCENTERMOBILE
	{
		get
		{
			return ResourceManager.GetString("STR_SECURITYCENTERMOBILE", resourceCulture);
		}
	}

	public static string STR_SELECT_ALL
	{
		get
		{
			return ResourceManager.GetString("STR_SELECT_ALL", resourceCulture);
		}
	}

	public static string STR_SELECT_AN_ACTION
	{
		get
		{
			return ResourceManager.GetString("STR_SELECT_AN_ACTION", resourceCulture);
		}
	}

	public static string STR_SELECT_TIME
	{
		get
		{
			return ResourceManager.GetString("STR_SELECT_TIME", resourceCulture);
		}
	}

	public static string STR_SELECTION_REQUIRED
	{
		get
		{
			return ResourceManager.GetString("STR_SELECTION_REQUIRED", resourceCulture);
		}
	}

	public static string STR_SEND
	{
		get
		{
			return ResourceManager.GetString("STR_SEND", resourceCulture);
		}
	}

	public static string STR_SEND_FEEDBACK
	{
		get
		{
			return ResourceManager.GetString("STR_SEND_FEEDBACK", resourceCulture);
		}
	}

	public static string STR_SENDER
	{
		get
		{
			return ResourceManager.GetString("STR_SENDER", resourceCulture);
		}
	}

	public static string STR_SERVER_NOT_RESPONDING
	{
		get
		{
			return ResourceManager.GetString("STR_SERVER_NOT_RESPONDING", resourceCulture);
		}
	}

	public static string STR_SERVER_NOT_TRUSTED
	{
		get
		{
			return ResourceManager.GetString("STR_SERVER_NOT_TRUSTED", resourceCulture);
		}
	}

	public static string STR_SERVICE_UNAVAILABLE
	{
		get
		{
			return ResourceManager.GetString("STR_SERVICE_UNAVAILABLE", resourceCulture);
		}
	}

	public static string Str_Settings
	{
		get
		{
			return ResourceManager.GetString("Str_Settings", resourceCulture);
		}
	}

	public static string STR_SHARE_DIAGNOSTICS
	{
		get
		{
			return ResourceManager.GetString("STR_SHARE_DIAGNOSTICS", resourceCulture);
		}
	}

	public static string STR_SHARE_LOCATION
	{
		get
		{
			return ResourceManager.GetString("STR_SHARE_LOCATION", resourceCulture);
		}
	}

	public static string STR_SHARED_DIAGNOSTICS
	{
		get
		{
			return ResourceManager.GetString("STR_SHARED_DIAGNOSTICS", resourceCulture);
		}
	}

	public static string STR_SHOW
	{
		get
		{
			return ResourceManager.GetString("STR_SHOW", resourceCulture);
		}
	}

	public static string STR_SHOW_ACTIVE_ALARMS
	{
		get
		{
			return ResourceManager.GetString("STR_SHOW_ACTIVE_ALARMS", resourceCulture);
		}
	}

	public static string STR_SHOW_DIAGNOSTICS
	{
		get
		{
			return ResourceManager.GetString("STR_SHOW_DIAGNOSTICS", resourceCulture);
		}
	}

	public static string STR_SIDEMENU_AIM_ALPRIMAGEMANAGER
	{
		get
		{
			return ResourceManager.GetString("STR_SIDEMENU_AIM_ALPRIMAGEMANAGER", resourceCulture);
		}
	}

	public static string STR_SIGNING_IN
	{
		get
		{
			return ResourceManager.GetString("STR_SIGNING_IN", resourceCulture);
		}
	}

	public static string Str_SignOut
	{
		get
		{
			return ResourceManager.GetString("Str_SignOut", resourceCulture);
		}
	}

	public static string STR_SNAPSHOT_CAPTURED
	{
		get
		{
			return ResourceManager.GetString("STR_SNAPSHOT_CAPTURED", resourceCulture);
		}
	}

	public static string STR_SNAPSHOT_SAVED
	{
		get
		{
			return ResourceManager.GetString("STR_SNAPSHOT_SAVED", resourceCulture);
		}
	}

	public static string Str_Snooze
	{
		get
		{
			return ResourceManager.GetString("Str_Snooze", resourceCulture);
		}
	}

	public static string STR_SPECIFIC_DATES
	{
		get
		{
			return ResourceManager.GetString("STR_SPECIFIC_DATES", resourceCulture);
		}
	}

	public static string STR_SPECIFIC_DURATION
	{
		get
		{
			return ResourceManager.GetString("STR_SPECIFIC_DURATION", resourceCulture);
		}
	}

	public static string STR_SPEED
	{
		get
		{
			return ResourceManager.GetString("STR_SPEED", resourceCulture);
		}
	}

	public static string STR_START_DATE_TIME
	{
		get
		{
			return ResourceManager.GetString("STR_START_DATE_TIME", resourceCulture);
		}
	}

	public static string STR_START_RECORDING
	{
		get
		{
			return ResourceManager.GetString("STR_START_RECORDING", resourceCulture);
		}
	}

	public static string STR_STARTING
	{
		get
		{
			return ResourceManager.GetString("STR_STARTING", resourceCulture);
		}
	}

	public static string STR_STARTING_NOW
	{
		get
		{
			return ResourceManager.GetString("STR_STARTING_NOW", resourceCulture);
		}
	}

	public static string STR_STATE
	{
		get
		{
			return ResourceManager.GetString("STR_STATE", resourceCulture);
		}
	}

	public static string STR_STATUS
	{
		get
		{
			return ResourceManager.GetString("STR_STATUS", resourceCulture);
		}
	}

	public static string STR_STOP_RECORDING
	{
		get
		{
			return ResourceManager.GetString("STR_STOP_RECORDING", resourceCulture);
		}
	}

	public static string STR_STOPPED
	{
		get
		{
			return ResourceManager.GetString("STR_STOPPED", resourceCulture);
		}
	}

	public static string STR_STREAM
	{
		get
		{
			return ResourceManager.GetString("STR_STREAM", resourceCulture);
		}
	}

	public static string STR_STREAM_LOST
	{
		get
		{
			return ResourceManager.GetString("STR_STREAM_LOST", resourceCulture);
		}
	}

	public static string STR_STREAM_UNREACHABLE
	{
		get
		{
			return ResourceManager.GetString("STR_STREAM_UNREACHABLE", resourceCulture);
		}
	}

	public static string STR_SUBJECT
	{
		get
		{
			return ResourceManager.GetString("STR_SUBJECT", resourceCulture);
		}
	}

	public static string STR_SUCCESS
	{
		get
		{
			return ResourceManager.GetString("STR_SUCCESS", resourceCulture);
		}
	}

	public static string STR_SUFFIX_RESULT
	{
		get
		{
			return ResourceManager.GetString("STR_SUFFIX_RESULT", resourceCulture);
		}
	}

	public static string STR_SUFFIX_RESULTS
	{
		get
		{
			return ResourceManager.GetString("STR_SUFFIX_RESULTS", resourceCulture);
		}
	}

	public static string STR_SUPPORT
	{
		get
		{
			return ResourceManager.GetString("STR_SUPPORT", resourceCulture);
		}
	}

	public static string STR_TAKE_PHOTO
	{
		get
		{
			return ResourceManager.GetString("STR_TAKE_PHOTO", resourceCulture);
		}
	}

	public static string STR_TAKE_SNAPSHOT
	{
		get
		{
			return ResourceManager.GetString("STR_TAKE_SNAPSHOT", resourceCulture);
		}
	}

	public static string STR_TAP_TO_ADD
	{
		get
		{
			return ResourceManager.GetString("STR_TAP_TO_ADD", resourceCulture);
		}
	}

	public static string STR_TAP_TO_VIEW_SNAPSHOT
	{
		get
		{
			return ResourceManager.GetString("STR_TAP_TO_VIEW_SNAPSHOT", resourceCulture);
		}
	}

	public static string STR_TEST_NETWORK_SUBJECT
	{
		get
		{
			return ResourceManager.GetString("STR_TEST_NETWORK_SUBJECT", resourceCulture);
		}
	}

	public static string STR_THIRD_PARTY
	{
		get
		{
			return ResourceManager.GetString("STR_THIRD_PARTY", resourceCulture);
		}
	}

	public static string Str_ThreatLevels
	{
		get
		{
			return ResourceManager.GetString("Str_ThreatLevels", resourceCulture);
		}
	}

	public static string STR_TIMERANGE
	{
		get
		{
			return ResourceManager.GetString("STR_TIMERANGE", resourceCulture);
		}
	}

	public static string STR_TIMERANGE_DAYS
	{
		get
		{
			return ResourceManager.GetString("STR_TIMERANGE_DAYS", resourceCulture);
		}
	}

	public static string STR_TO
	{
		get
		{
			return ResourceManager.GetString("STR_TO", resourceCulture);
		}
	}

	public static string STR_TODAY
	{
		get
		{
			return ResourceManager.GetString("STR_TODAY", resourceCulture);
		}
	}

	public static string STR_TOO_MANY_NOTIFICATIONS_SUSPEND
	{
		get
		{
			return ResourceManager.GetString("STR_TOO_MANY_NOTIFICATIONS_SUSPEND", resourceCulture);
		}
	}

	public static string STR_TOO_MANY_RESULTS
	{
		get
		{
			return ResourceManager.GetString("STR_TOO_MANY_RESULTS", resourceCulture);
		}
	}

	public static string STR_TRIGGER_HOTACTION
	{
		get
		{
			return ResourceManager.GetString("STR_TRIGGER_HOTACTION", resourceCulture);
		}
	}

	public static string Str_TriggerAlarm
	{
		get
		{
			return ResourceManager.GetString("Str_TriggerAlarm", resourceCulture);
		}
	}

	public static string STR_TYPE_MESSAGE_HERE
	{
		get
		{
			return ResourceManager.GetString("STR_TYPE_MESSAGE_HERE", resourceCulture);
		}
	}

	public static string STR_UNABLE_TO_UPDATE_PICTURE
	{
		get
		{
			return ResourceManager.GetString("STR_UNABLE_TO_UPDATE_PICTURE", resourceCulture);
		}
	}

	public static string STR_UNAUTHORIZED_TOKEN
	{
		get
		{
			return ResourceManager.GetString("STR_UNAUTHORIZED_TOKEN", resourceCulture);
		}
	}

	public static string STR_UNDER_INVESTIGATION
	{
		get
		{
			return ResourceManager.GetString("STR_UNDER_INVESTIGATION", resourceCulture);
		}
	}
}
