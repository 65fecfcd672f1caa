namespace Lantedor.Resources.Resources
{
	public partial class Resources
	{
		public static string STE_MESSAGE_ERROR_MAPS_FORMAT_UNSUPPORTED => ResourceManager.GetString("STE_MESSAGE_ERROR_MAPS_FORMAT_UNSUPPORTED", resourceCulture);

		public static string STE_MESSAGE_ERROR_MAPS_UNSUPPORTED => ResourceManager.GetString("STE_MESSAGE_ERROR_MAPS_UNSUPPORTED", resourceCulture);

		public static string STE_MESSAGE_ERROR_NAME_MUST_BE_UNIQUE => ResourceManager.GetString("STE_MESSAGE_ERROR_NAME_MUST_BE_UNIQUE", resourceCulture);

		public static string STE_MESSAGE_ERROR_NO_ASSOCIATED_CAMERAS_FOUND_FOR_CAMERA_SEQUENCE => ResourceManager.GetString("STE_MESSAGE_ERROR_NO_ASSOCIATED_CAMERAS_FOUND_FOR_CAMERA_SEQUENCE", resourceCulture);

		public static string STE_MESSAGE_ERROR_NO_CALL_SENT_TO_SERVER => ResourceManager.GetString("STE_MESSAGE_ERROR_NO_CALL_SENT_TO_SERVER", resourceCulture);

		public static string STE_MESSAGE_ERROR_OCCURED_WHILE_LAUNCHING => ResourceManager.GetString("STE_MESSAGE_ERROR_OCCURED_WHILE_LAUNCHING", resourceCulture);

		public static string STE_MESSAGE_ERROR_OPEN_DSOP_LINK => ResourceManager.GetString("STE_MESSAGE_ERROR_OPEN_DSOP_LINK", resourceCulture);

		public static string STE_MESSAGE_ERROR_ROOTED_DEVICE => ResourceManager.GetString("STE_MESSAGE_ERROR_ROOTED_DEVICE", resourceCulture);

		public static string STE_MESSAGE_ERROR_SERVER_NOT_SUPPORTED => ResourceManager.GetString("STE_MESSAGE_ERROR_SERVER_NOT_SUPPORTED", resourceCulture);

		public static string STE_MESSAGE_ERROR_STREAM_CAMERA_DELETED => ResourceManager.GetString("STE_MESSAGE_ERROR_STREAM_CAMERA_DELETED", resourceCulture);

		public static string STE_MESSAGE_ERROR_SWITCH_SERVER_DISABLED => ResourceManager.GetString("STE_MESSAGE_ERROR_SWITCH_SERVER_DISABLED", resourceCulture);

		public static string STE_MESSAGE_ERROR_SYSTEM_UNKNOWN => ResourceManager.GetString("STE_MESSAGE_ERROR_SYSTEM_UNKNOWN", resourceCulture);

		public static string STE_MESSAGE_ERROR_SYSTEM_UNREACHABLE => ResourceManager.GetString("STE_MESSAGE_ERROR_SYSTEM_UNREACHABLE", resourceCulture);

		public static string STE_MESSAGE_ERROR_UNABLE_TO_EDIT_PICTURE_OF_REMOVED_CARDHOLDER => ResourceManager.GetString("STE_MESSAGE_ERROR_UNABLE_TO_EDIT_PICTURE_OF_REMOVED_CARDHOLDER", resourceCulture);

		public static string STE_MESSAGE_ERROR_UNABLE_TO_EDIT_PICTURE_OF_REMOVED_VISITOR => ResourceManager.GetString("STE_MESSAGE_ERROR_UNABLE_TO_EDIT_PICTURE_OF_REMOVED_VISITOR", resourceCulture);

		public static string STE_MESSAGE_ERROR_UNABLE_TO_REACH_SERVER => ResourceManager.GetString("STE_MESSAGE_ERROR_UNABLE_TO_REACH_SERVER", resourceCulture);

		public static string STE_MESSAGE_ERROR_UNKNOWN_MAP_PROVIDER => ResourceManager.GetString("STE_MESSAGE_ERROR_UNKNOWN_MAP_PROVIDER", resourceCulture);

		public static string STE_MESSAGE_ERROR_VIDEO_BUILD_FORBIDDEN => ResourceManager.GetString("STE_MESSAGE_ERROR_VIDEO_BUILD_FORBIDDEN", resourceCulture);

		public static string STE_MESSAGE_ERROR_VIDEO_BUILD_NOT_FOUND => ResourceManager.GetString("STE_MESSAGE_ERROR_VIDEO_BUILD_NOT_FOUND", resourceCulture);

		public static string STE_MESSAGE_ERROR_VIDEO_BUILD_SERVER_ERROR => ResourceManager.GetString("STE_MESSAGE_ERROR_VIDEO_BUILD_SERVER_ERROR", resourceCulture);

		public static string STE_MESSAGE_ERROR_VIDEO_BUILD_UNKNOWN => ResourceManager.GetString("STE_MESSAGE_ERROR_VIDEO_BUILD_UNKNOWN", resourceCulture);

		public static string STE_MESSAGE_GENERIC_PERMISSION_LICENSE_ERROR => ResourceManager.GetString("STE_MESSAGE_GENERIC_PERMISSION_LICENSE_ERROR", resourceCulture);

		public static string STE_MESSAGE_INCIDENT_COMMENT_FAILED_TO_CREATE => ResourceManager.GetString("STE_MESSAGE_INCIDENT_COMMENT_FAILED_TO_CREATE", resourceCulture);

		public static string STE_MESSAGE_INCIDENT_CREATED => ResourceManager.GetString("STE_MESSAGE_INCIDENT_CREATED", resourceCulture);

		public static string STE_MESSAGE_INCIDENT_FAILED_TO_CREATE => ResourceManager.GetString("STE_MESSAGE_INCIDENT_FAILED_TO_CREATE", resourceCulture);

		public static string STE_MESSAGE_INFO_ACCESS_RULES_WERE_CHANGED => ResourceManager.GetString("STE_MESSAGE_INFO_ACCESS_RULES_WERE_CHANGED", resourceCulture);

		public static string STE_MESSAGE_INFO_ALLOW_SIPELIA_CALLS => ResourceManager.GetString("STE_MESSAGE_INFO_ALLOW_SIPELIA_CALLS", resourceCulture);

		public static string STE_MESSAGE_INFO_AVERAGE_CALL_DELAY => ResourceManager.GetString("STE_MESSAGE_INFO_AVERAGE_CALL_DELAY", resourceCulture);

		public static string STE_MESSAGE_INFO_CALL_ENDED => ResourceManager.GetString("STE_MESSAGE_INFO_CALL_ENDED", resourceCulture);

		public static string STE_MESSAGE_INFO_CALL_REJECTED => ResourceManager.GetString("STE_MESSAGE_INFO_CALL_REJECTED", resourceCulture);

		public static string STE_MESSAGE_INFO_CANNOT_BE_USED => ResourceManager.GetString("STE_MESSAGE_INFO_CANNOT_BE_USED", resourceCulture);

		public static string STE_MESSAGE_INFO_CLOSE_INCIDENT_CONFIRMATION => ResourceManager.GetString("STE_MESSAGE_INFO_CLOSE_INCIDENT_CONFIRMATION", resourceCulture);

		public static string STE_MESSAGE_INFO_COMMENT_REQUIRED => ResourceManager.GetString("STE_MESSAGE_INFO_COMMENT_REQUIRED", resourceCulture);

		public static string STE_MESSAGE_INFO_CREDENTIALS_WERE_CHANGED => ResourceManager.GetString("STE_MESSAGE_INFO_CREDENTIALS_WERE_CHANGED", resourceCulture);

		public static string STE_MESSAGE_INFO_EDIT_PROCEDURE => ResourceManager.GetString("STE_MESSAGE_INFO_EDIT_PROCEDURE", resourceCulture);

		public static string STE_MESSAGE_INFO_EDITING_FEDERATED_ENTITIES_NOT_SUPPORTED => ResourceManager.GetString("STE_MESSAGE_INFO_EDITING_FEDERATED_ENTITIES_NOT_SUPPORTED", resourceCulture);

		public static string STE_MESSAGE_INFO_ENTER_COMMENT => ResourceManager.GetString("STE_MESSAGE_INFO_ENTER_COMMENT", resourceCulture);

		public static string STE_MESSAGE_INFO_FAILED_COMMUNICATION_WITH_SYSTEM => ResourceManager.GetString("STE_MESSAGE_INFO_FAILED_COMMUNICATION_WITH_SYSTEM", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ACCESS_CONTROL_FILTER => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ACCESS_CONTROL_FILTER", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ACCESS_CONTROL_PARTITONS => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ACCESS_CONTROL_PARTITONS", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ACCESS_CONTROL_SORT => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ACCESS_CONTROL_SORT", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ACCESS_CONTROL_TILE_VIEW => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ACCESS_CONTROL_TILE_VIEW", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ALARM_CONTEXT => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ALARM_CONTEXT", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ASSIGN_ACCESS_RULES => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_ASSIGN_ACCESS_RULES", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_CARDHOLDERS => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_CARDHOLDERS", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_EDIT_CREDENTIALS => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_EDIT_CREDENTIALS", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_EDIT_PICTURE => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_EDIT_PICTURE", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_DESCRIPTION_PLATE_FINDER => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_DESCRIPTION_PLATE_FINDER", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_ACCESS_CONTROL_FILTER => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_ACCESS_CONTROL_FILTER", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_ACCESS_CONTROL_PARTITIONS => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_ACCESS_CONTROL_PARTITIONS", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_ACCESS_CONTROL_SORT => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_ACCESS_CONTROL_SORT", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_ACCESS_CONTROL_TILE_VIEW => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_ACCESS_CONTROL_TILE_VIEW", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_ALARM_CONTEXT => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_ALARM_CONTEXT", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_ASSIGN_ACCESS_RULES => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_ASSIGN_ACCESS_RULES", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_EDIT_CREDENTIALS => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_EDIT_CREDENTIALS", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_EDIT_PICTURE => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_EDIT_PICTURE", resourceCulture);

		public static string STE_MESSAGE_INFO_FEATURE_NAME_PLATE_FINDER => ResourceManager.GetString("STE_MESSAGE_INFO_FEATURE_NAME_PLATE_FINDER", resourceCulture);

		public static string STE_MESSAGE_INFO_FEEDBACK_SUCCESS => ResourceManager.GetString("STE_MESSAGE_INFO_FEEDBACK_SUCCESS", resourceCulture);

		public static string STE_MESSAGE_INFO_FIRST_CHARACTER_CANNOT_BE => ResourceManager.GetString("STE_MESSAGE_INFO_FIRST_CHARACTER_CANNOT_BE", resourceCulture);

		public static string STE_MESSAGE_INFO_IMAGE_RESIZED => ResourceManager.GetString("STE_MESSAGE_INFO_IMAGE_RESIZED", resourceCulture);

		public static string STE_MESSAGE_INFO_IMPROVEMENT_PGM_DISCLAIMER => ResourceManager.GetString("STE_MESSAGE_INFO_IMPROVEMENT_PGM_DISCLAIMER", resourceCulture);

		public static string STE_MESSAGE_INFO_INCOMING_CALL => ResourceManager.GetString("STE_MESSAGE_INFO_INCOMING_CALL", resourceCulture);

		public static string STE_MESSAGE_INFO_INVALID_COMMENT => ResourceManager.GetString("STE_MESSAGE_INFO_INVALID_COMMENT", resourceCulture);

		public static string STE_MESSAGE_INFO_LIST_HAS_CHANGED => ResourceManager.GetString("STE_MESSAGE_INFO_LIST_HAS_CHANGED", resourceCulture);

		public static string STE_MESSAGE_INFO_LOGGING_OFF => ResourceManager.GetString("STE_MESSAGE_INFO_LOGGING_OFF", resourceCulture);

		public static string STE_MESSAGE_INFO_LOST_OWNERSHIP => ResourceManager.GetString("STE_MESSAGE_INFO_LOST_OWNERSHIP", resourceCulture);

		public static string STE_MESSAGE_INFO_MAP_LOCATION_PERMISSION_RATIONALE => ResourceManager.GetString("STE_MESSAGE_INFO_MAP_LOCATION_PERMISSION_RATIONALE", resourceCulture);

		public static string STE_MESSAGE_INFO_MAP_PROVIDER_NOT_SUPPORTED => ResourceManager.GetString("STE_MESSAGE_INFO_MAP_PROVIDER_NOT_SUPPORTED", resourceCulture);

		public static string STE_MESSAGE_INFO_MODIFY_NOTIFICATIONS_FROM_APP_SETTINGS => ResourceManager.GetString("STE_MESSAGE_INFO_MODIFY_NOTIFICATIONS_FROM_APP_SETTINGS", resourceCulture);

		public static string STE_MESSAGE_INFO_NOTIFICATION_PERMISSION_RATIONALE => ResourceManager.GetString("STE_MESSAGE_INFO_NOTIFICATION_PERMISSION_RATIONALE", resourceCulture);

		public static string STE_MESSAGE_INFO_ONGOING_CALL => ResourceManager.GetString("STE_MESSAGE_INFO_ONGOING_CALL", resourceCulture);

		public static string STE_MESSAGE_INFO_PAGE_UNSAVED => ResourceManager.GetString("STE_MESSAGE_INFO_PAGE_UNSAVED", resourceCulture);

		public static string STE_MESSAGE_INFO_PEEK_CALL_DELAYS => ResourceManager.GetString("STE_MESSAGE_INFO_PEEK_CALL_DELAYS", resourceCulture);

		public static string STE_MESSAGE_INFO_PERMISSION_REQUEST => ResourceManager.GetString("STE_MESSAGE_INFO_PERMISSION_REQUEST", resourceCulture);

		public static string STE_MESSAGE_INFO_PERMISSION_SETTINGS_REDIRECT => ResourceManager.GetString("STE_MESSAGE_INFO_PERMISSION_SETTINGS_REDIRECT", resourceCulture);

		public static string STE_MESSAGE_INFO_PRESS_BACK_TWICE_TO_EXIT => ResourceManager.GetString("STE_MESSAGE_INFO_PRESS_BACK_TWICE_TO_EXIT", resourceCulture);

		public static string STE_MESSAGE_INFO_REACHED_SERVER_IN => ResourceManager.GetString("STE_MESSAGE_INFO_REACHED_SERVER_IN", resourceCulture);

		public static string STE_MESSAGE_INFO_REASON_SKIP => ResourceManager.GetString("STE_MESSAGE_INFO_REASON_SKIP", resourceCulture);

		public static string STE_MESSAGE_INFO_SHARE_LOCATION_PERMISSION_RATIONALE => ResourceManager.GetString("STE_MESSAGE_INFO_SHARE_LOCATION_PERMISSION_RATIONALE", resourceCulture);

		public static string STE_MESSAGE_INFO_SHORT_EDITING_FEDERATED_ENTITIES_NOT_SUPPORTED => ResourceManager.GetString("STE_MESSAGE_INFO_SHORT_EDITING_FEDERATED_ENTITIES_NOT_SUPPORTED", resourceCulture);

		public static string STE_MESSAGE_INFO_SSOSIGNINREQUIRED => ResourceManager.GetString("STE_MESSAGE_INFO_SSOSIGNINREQUIRED", resourceCulture);

		public static string STE_MESSAGE_INFO_STILLRECEIVE_CALL => ResourceManager.GetString("STE_MESSAGE_INFO_STILLRECEIVE_CALL", resourceCulture);

		public static string STE_MESSAGE_INFO_SYSTEM_COLORS => ResourceManager.GetString("STE_MESSAGE_INFO_SYSTEM_COLORS", resourceCulture);

		public static string STE_MESSAGE_INFO_SYSTEM_NOT_TRUSTED => ResourceManager.GetString("STE_MESSAGE_INFO_SYSTEM_NOT_TRUSTED", resourceCulture);

		public static string STE_MESSAGE_INFO_SYSTEMS_ARE_SAVED => ResourceManager.GetString("STE_MESSAGE_INFO_SYSTEMS_ARE_SAVED", resourceCulture);

		public static string STE_MESSAGE_INFO_VIDEO_NOT_PLAYABLE_YET => ResourceManager.GetString("STE_MESSAGE_INFO_VIDEO_NOT_PLAYABLE_YET", resourceCulture);

		public static string STE_MESSAGE_USER_DELETED_COMMENT => ResourceManager.GetString("STE_MESSAGE_USER_DELETED_COMMENT", resourceCulture);

		public static string STE_MESSAGE_WARNING_AT_LEAST_ONE_INPUT_IN_TROUBLE_STATE => ResourceManager.GetString("STE_MESSAGE_WARNING_AT_LEAST_ONE_INPUT_IN_TROUBLE_STATE", resourceCulture);

		public static string STE_MESSAGE_WARNING_CARDHOLDER_NO_LONGER_EXISTS => ResourceManager.GetString("STE_MESSAGE_WARNING_CARDHOLDER_NO_LONGER_EXISTS", resourceCulture);

		public static string STE_MESSAGE_WARNING_INCOMING_CALL_REQUEST_RESPONDED => ResourceManager.GetString("STE_MESSAGE_WARNING_INCOMING_CALL_REQUEST_RESPONDED", resourceCulture);

		public static string STE_MESSAGE_WARNING_INVALID_LOGIN_INFO => ResourceManager.GetString("STE_MESSAGE_WARNING_INVALID_LOGIN_INFO", resourceCulture);

		public static string STE_MESSAGE_WARNING_OS_VERSION_END_OF_SUPPORT => ResourceManager.GetString("STE_MESSAGE_WARNING_OS_VERSION_END_OF_SUPPORT", resourceCulture);

		public static string STE_MESSAGE_WARNING_OS_VERSION_END_OF_SUPPORT_AFTER => ResourceManager.GetString("STE_MESSAGE_WARNING_OS_VERSION_END_OF_SUPPORT_AFTER", resourceCulture);

		public static string STE_MESSAGE_WARNING_OS_VERSION_END_OF_SUPPORT_NO_SUPPORTED_VERSION => ResourceManager.GetString("STE_MESSAGE_WARNING_OS_VERSION_END_OF_SUPPORT_NO_SUPPORTED_VERSION", resourceCulture);

		public static string STE_MESSAGE_WARNING_OS_VERSION_END_OF_SUPPORT_WAY_AFTER => ResourceManager.GetString("STE_MESSAGE_WARNING_OS_VERSION_END_OF_SUPPORT_WAY_AFTER", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNABLE_TO_PLACE_CALL => ResourceManager.GetString("STE_MESSAGE_WARNING_UNABLE_TO_PLACE_CALL", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_AS_OF => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_AS_OF", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_MUST_INSTALL_LATER_OS_VERSION => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_MUST_INSTALL_LATER_OS_VERSION", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_MUST_INSTALL_SPECIFIC_OS_VERSION => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_MUST_INSTALL_SPECIFIC_OS_VERSION", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_NO_LONGER_SUPPORTED => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_NO_LONGER_SUPPORTED", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_RECOMMEND_INSTALL_LATEST_OS_VERSION => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_RECOMMEND_INSTALL_LATEST_OS_VERSION", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_RECOMMEND_INSTALL_SPECIFIC_OS_VERSION => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_RECOMMEND_INSTALL_SPECIFIC_OS_VERSION", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_SINCE => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_SINCE", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_SUMMARY => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_SUMMARY", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_SUMMARY_PAST_DUE_DATE => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_SUMMARY_PAST_DUE_DATE", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNSUPPORTED_WILL_NO_LONGER_BE_SUPPORTED => ResourceManager.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_WILL_NO_LONGER_BE_SUPPORTED", resourceCulture);

		public static string STE_MESSAGE_WARNING_UNTRUSTED_SERVER => ResourceManager.GetString("STE_MESSAGE_WARNING_UNTRUSTED_SERVER", resourceCulture);

		public static string STE_MESSAGE_WARNING_VISITOR_NO_LONGER_EXISTS => ResourceManager.GetString("STE_MESSAGE_WARNING_VISITOR_NO_LONGER_EXISTS", resourceCulture);

		public static string STE_NEVER_SHOW_AGAIN => ResourceManager.GetString("STE_NEVER_SHOW_AGAIN", resourceCulture);

		public static string STE_NEW => ResourceManager.GetString("STE_NEW", resourceCulture);

		public static string STE_NEW_FEATURES => ResourceManager.GetString("STE_NEW_FEATURES", resourceCulture);

		public static string STE_NEW_INCIDENT => ResourceManager.GetString("STE_NEW_INCIDENT", resourceCulture);

		public static string STE_NO_RECORDED_VIDEO => ResourceManager.GetString("STE_NO_RECORDED_VIDEO", resourceCulture);

		public static string STE_NOTIFIED_NEW_UPDATES_AVAILABLE => ResourceManager.GetString("STE_NOTIFIED_NEW_UPDATES_AVAILABLE", resourceCulture);

		public static string STE_SEARCH_SURROUNDING_DATA => ResourceManager.GetString("STE_SEARCH_SURROUNDING_DATA", resourceCulture);

		public static string STE_SELECT => ResourceManager.GetString("STE_SELECT", resourceCulture);

		public static string STE_SELECT_ENTITY => ResourceManager.GetString("STE_SELECT_ENTITY", resourceCulture);

		public static string STE_SHOW_STREETVIEW => ResourceManager.GetString("STE_SHOW_STREETVIEW", resourceCulture);

		public static string STE_START => ResourceManager.GetString("STE_START", resourceCulture);

		public static string STE_SWIPE_UP_MORE_INFO => ResourceManager.GetString("STE_SWIPE_UP_MORE_INFO", resourceCulture);

		public static string STE_TITLE => ResourceManager.GetString("STE_TITLE", resourceCulture);

		public static string STE_TITLE_END_OF_SUPPORT => ResourceManager.GetString("STE_TITLE_END_OF_SUPPORT", resourceCulture);

		public static string STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_BADREQUEST => ResourceManager.GetString("STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_BADREQUEST", resourceCulture);

		public static string STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_INTERNAL_SERVER_ERROR => ResourceManager.GetString("STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_INTERNAL_SERVER_ERROR", resourceCulture);

		public static string STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNAUTHORIZED => ResourceManager.GetString("STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNAUTHORIZED", resourceCulture);

		public static string STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN => ResourceManager.GetString("STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN", resourceCulture);

		public static string STE_TITLE_ERROR_CAMERA_ERROR => ResourceManager.GetString("STE_TITLE_ERROR_CAMERA_ERROR", resourceCulture);

		public static string STE_TITLE_ERROR_CARDHOLDER_ERROR => ResourceManager.GetString("STE_TITLE_ERROR_CARDHOLDER_ERROR", resourceCulture);
	}
}
