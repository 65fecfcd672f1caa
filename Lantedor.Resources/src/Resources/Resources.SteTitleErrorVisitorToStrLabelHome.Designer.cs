namespace Lantedor.Resources.Resources {
    public partial class Resources {

        public static string STE_TITLE_ERROR_VISITOR_ERROR {
            get {
                return ResourceManager.GetString("STE_TITLE_ERROR_VISITOR_ERROR", resourceCulture);
            }
        }

        public static string STE_TITLE_ERROR_WEB_PLUGIN_ERROR {
            get {
                return ResourceManager.GetString("STE_TITLE_ERROR_WEB_PLUGIN_ERROR", resourceCulture);
            }
        }

        public static string STE_TITLE_FEATURE_CARDHOLDERS {
            get {
                return ResourceManager.GetString("STE_TITLE_FEATURE_CARDHOLDERS", resourceCulture);
            }
        }

        public static string STE_TITLE_FEATURE_GERMAN_LANGUAGE {
            get {
                return ResourceManager.GetString("STE_TITLE_FEATURE_GERMAN_LANGUAGE", resourceCulture);
            }
        }

        public static string STE_TITLE_FEATURE_MINIMUM_OS_VERSION_IOS14_ANDROID_10 {
            get {
                return ResourceManager.GetString("STE_TITLE_FEATURE_MINIMUM_OS_VERSION_IOS14_ANDROID_10", resourceCulture);
            }
        }

        public static string STE_TITLE_HISTORY_PAGE {
            get {
                return ResourceManager.GetString("STE_TITLE_HISTORY_PAGE", resourceCulture);
            }
        }

        public static string STE_TITLE_NEW_WANTED {
            get {
                return ResourceManager.GetString("STE_TITLE_NEW_WANTED", resourceCulture);
            }
        }

        public static string STE_UNABLE_CREATE_INCIDENT {
            get {
                return ResourceManager.GetString("STE_UNABLE_CREATE_INCIDENT", resourceCulture);
            }
        }

        public static string STE_UNABLE_TO_FIND_DATA {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_FIND_DATA", resourceCulture);
            }
        }

        public static string STE_VALUE_PAST_HOUR {
            get {
                return ResourceManager.GetString("STE_VALUE_PAST_HOUR", resourceCulture);
            }
        }

        public static string STE_VALUE_PAST_X_DAYS {
            get {
                return ResourceManager.GetString("STE_VALUE_PAST_X_DAYS", resourceCulture);
            }
        }

        public static string STE_VALUE_PAST_X_HOURS {
            get {
                return ResourceManager.GetString("STE_VALUE_PAST_X_HOURS", resourceCulture);
            }
        }

        public static string STE_VIDEO_FORMAT {
            get {
                return ResourceManager.GetString("STE_VIDEO_FORMAT", resourceCulture);
            }
        }

        public static string STE_WHATS_NEW {
            get {
                return ResourceManager.GetString("STE_WHATS_NEW", resourceCulture);
            }
        }

        public static string STE_WHATS_NEW_POPUP_SETTINGS {
            get {
                return ResourceManager.GetString("STE_WHATS_NEW_POPUP_SETTINGS", resourceCulture);
            }
        }

        public static string Str_About {
            get {
                return ResourceManager.GetString("Str_About", resourceCulture);
            }
        }

        public static string STR_ACCEPT_UNTRUSTED_CONNECTIONS {
            get {
                return ResourceManager.GetString("STR_ACCEPT_UNTRUSTED_CONNECTIONS", resourceCulture);
            }
        }

        public static string STR_ACCESS {
            get {
                return ResourceManager.GetString("STR_ACCESS", resourceCulture);
            }
        }

        public static string STR_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("STR_ACCESS_DENIED", resourceCulture);
            }
        }

        public static string STR_ACCESS_RESTRICTED {
            get {
                return ResourceManager.GetString("STR_ACCESS_RESTRICTED", resourceCulture);
            }
        }

        public static string STR_ACCOUNT_DISABLED {
            get {
                return ResourceManager.GetString("STR_ACCOUNT_DISABLED", resourceCulture);
            }
        }

        public static string Str_Acknowledge {
            get {
                return ResourceManager.GetString("Str_Acknowledge", resourceCulture);
            }
        }

        public static string STR_ACKNOWLEDGE_REQUIRED {
            get {
                return ResourceManager.GetString("STR_ACKNOWLEDGE_REQUIRED", resourceCulture);
            }
        }

        public static string Str_AcknowledgeAlternate {
            get {
                return ResourceManager.GetString("Str_AcknowledgeAlternate", resourceCulture);
            }
        }

        public static string STR_ACKNOWLEDGED {
            get {
                return ResourceManager.GetString("STR_ACKNOWLEDGED", resourceCulture);
            }
        }

        public static string STR_ACKNOWLEDGED_BY {
            get {
                return ResourceManager.GetString("STR_ACKNOWLEDGED_BY", resourceCulture);
            }
        }

        public static string STR_ACKNOWLEDGED_ON {
            get {
                return ResourceManager.GetString("STR_ACKNOWLEDGED_ON", resourceCulture);
            }
        }

        public static string STR_ACTION_CHANGE_ENDPOINT {
            get {
                return ResourceManager.GetString("STR_ACTION_CHANGE_ENDPOINT", resourceCulture);
            }
        }

        public static string STR_ADD_FAVORITE {
            get {
                return ResourceManager.GetString("STR_ADD_FAVORITE", resourceCulture);
            }
        }

        public static string STR_ADD_NEW_WANTED {
            get {
                return ResourceManager.GetString("STR_ADD_NEW_WANTED", resourceCulture);
            }
        }

        public static string STR_ADDED_X_TO_FAVORITES {
            get {
                return ResourceManager.GetString("STR_ADDED_X_TO_FAVORITES", resourceCulture);
            }
        }

        public static string Str_Advanced {
            get {
                return ResourceManager.GetString("Str_Advanced", resourceCulture);
            }
        }

        public static string Str_Alarms {
            get {
                return ResourceManager.GetString("Str_Alarms", resourceCulture);
            }
        }

        public static string STR_ALL {
            get {
                return ResourceManager.GetString("STR_ALL", resourceCulture);
            }
        }

        public static string STR_ANALYTICS {
            get {
                return ResourceManager.GetString("STR_ANALYTICS", resourceCulture);
            }
        }

        public static string STR_ANALYZING_STREAM {
            get {
                return ResourceManager.GetString("STR_ANALYZING_STREAM", resourceCulture);
            }
        }

        public static string STR_ANY {
            get {
                return ResourceManager.GetString("STR_ANY", resourceCulture);
            }
        }

        public static string STR_APP_RESTART_AFTER_CULTURE_CHANGE {
            get {
                return ResourceManager.GetString("STR_APP_RESTART_AFTER_CULTURE_CHANGE", resourceCulture);
            }
        }

        public static string STR_APPLY {
            get {
                return ResourceManager.GetString("STR_APPLY", resourceCulture);
            }
        }

        public static string STR_APPLY_FILTER {
            get {
                return ResourceManager.GetString("STR_APPLY_FILTER", resourceCulture);
            }
        }

        public static string STR_ARCHIVER_NOT_RUNNING {
            get {
                return ResourceManager.GetString("STR_ARCHIVER_NOT_RUNNING", resourceCulture);
            }
        }

        public static string STR_AREAVIEW {
            get {
                return ResourceManager.GetString("STR_AREAVIEW", resourceCulture);
            }
        }

        public static string STR_AUTOMATIC_LOCK_INFO {
            get {
                return ResourceManager.GetString("STR_AUTOMATIC_LOCK_INFO", resourceCulture);
            }
        }

        public static string STR_AWAITING_SYNC_TIME {
            get {
                return ResourceManager.GetString("STR_AWAITING_SYNC_TIME", resourceCulture);
            }
        }

        public static string STR_BACK {
            get {
                return ResourceManager.GetString("STR_BACK", resourceCulture);
            }
        }

        public static string STR_BEGIN_REACHED {
            get {
                return ResourceManager.GetString("STR_BEGIN_REACHED", resourceCulture);
            }
        }

        public static string STR_BITRATE {
            get {
                return ResourceManager.GetString("STR_BITRATE", resourceCulture);
            }
        }

        public static string STR_BLOCKED {
            get {
                return ResourceManager.GetString("STR_BLOCKED", resourceCulture);
            }
        }

        public static string STR_BOOKMARK_ADD {
            get {
                return ResourceManager.GetString("STR_BOOKMARK_ADD", resourceCulture);
            }
        }

        public static string STR_BOOKMARKS {
            get {
                return ResourceManager.GetString("STR_BOOKMARKS", resourceCulture);
            }
        }

        public static string STR_BUFFERING {
            get {
                return ResourceManager.GetString("STR_BUFFERING", resourceCulture);
            }
        }

        public static string STR_BUFFERING_COMPLETED {
            get {
                return ResourceManager.GetString("STR_BUFFERING_COMPLETED", resourceCulture);
            }
        }

        public static string STR_BUTTON_DONTSEND {
            get {
                return ResourceManager.GetString("STR_BUTTON_DONTSEND", resourceCulture);
            }
        }

        public static string STR_CAMERA_EVENTS {
            get {
                return ResourceManager.GetString("STR_CAMERA_EVENTS", resourceCulture);
            }
        }

        public static string STR_CAMERA_NOT_RUNNING {
            get {
                return ResourceManager.GetString("STR_CAMERA_NOT_RUNNING", resourceCulture);
            }
        }

        public static string STR_CAMERAS {
            get {
                return ResourceManager.GetString("STR_CAMERAS", resourceCulture);
            }
        }

        public static string STR_CANCEL {
            get {
                return ResourceManager.GetString("STR_CANCEL", resourceCulture);
            }
        }

        public static string STR_CANCEL_LOGIN {
            get {
                return ResourceManager.GetString("STR_CANCEL_LOGIN", resourceCulture);
            }
        }

        public static string Str_CellularQuality {
            get {
                return ResourceManager.GetString("Str_CellularQuality", resourceCulture);
            }
        }

        public static string STR_CERTIFICATE_CAUSED_BY_ATTACKER {
            get {
                return ResourceManager.GetString("STR_CERTIFICATE_CAUSED_BY_ATTACKER", resourceCulture);
            }
        }

        public static string STR_CERTIFICATE_EXPIRED {
            get {
                return ResourceManager.GetString("STR_CERTIFICATE_EXPIRED", resourceCulture);
            }
        }

        public static string STR_CERTIFICATE_IDENTITY_NOT_TRUSTED {
            get {
                return ResourceManager.GetString("STR_CERTIFICATE_IDENTITY_NOT_TRUSTED", resourceCulture);
            }
        }

        public static string STR_CERTIFICATE_ISSUER_DETAILS {
            get {
                return ResourceManager.GetString("STR_CERTIFICATE_ISSUER_DETAILS", resourceCulture);
            }
        }

        public static string STR_CERTIFICATE_NOT_ISSUED_BY_TRUSTED {
            get {
                return ResourceManager.GetString("STR_CERTIFICATE_NOT_ISSUED_BY_TRUSTED", resourceCulture);
            }
        }

        public static string STR_CERTIFICATE_NOT_TRUSTED {
            get {
                return ResourceManager.GetString("STR_CERTIFICATE_NOT_TRUSTED", resourceCulture);
            }
        }

        public static string STR_CERTIFICATE_PROBLEM {
            get {
                return ResourceManager.GetString("STR_CERTIFICATE_PROBLEM", resourceCulture);
            }
        }

        public static string STR_CHANGE_PASSWORD {
            get {
                return ResourceManager.GetString("STR_CHANGE_PASSWORD", resourceCulture);
            }
        }

        public static string STR_CHANGE_PICTURE {
            get {
                return ResourceManager.GetString("STR_CHANGE_PICTURE", resourceCulture);
            }
        }

        public static string STR_CHANGETHREATLEVEL_CONFIRMATION {
            get {
                return ResourceManager.GetString("STR_CHANGETHREATLEVEL_CONFIRMATION", resourceCulture);
            }
        }

        public static string STR_CHOOSE_PHOTO {
            get {
                return ResourceManager.GetString("STR_CHOOSE_PHOTO", resourceCulture);
            }
        }

        public static string STR_CLEAR {
            get {
                return ResourceManager.GetString("STR_CLEAR", resourceCulture);
            }
        }

        public static string STR_CLEAR_HISTORY {
            get {
                return ResourceManager.GetString("STR_CLEAR_HISTORY", resourceCulture);
            }
        }

        public static string STR_CLIENT_COUNT_ERROR {
            get {
                return ResourceManager.GetString("STR_CLIENT_COUNT_ERROR", resourceCulture);
            }
        }

        public static string STR_CLOSE {
            get {
                return ResourceManager.GetString("STR_CLOSE", resourceCulture);
            }
        }

        public static string STR_CLOSE_CONFIRMATION {
            get {
                return ResourceManager.GetString("STR_CLOSE_CONFIRMATION", resourceCulture);
            }
        }

        public static string STR_CLOSED {
            get {
                return ResourceManager.GetString("STR_CLOSED", resourceCulture);
            }
        }

        public static string STR_CONFIRM_PASSWORD {
            get {
                return ResourceManager.GetString("STR_CONFIRM_PASSWORD", resourceCulture);
            }
        }

        public static string STR_CONFIRMATION_SENDCRASH {
            get {
                return ResourceManager.GetString("STR_CONFIRMATION_SENDCRASH", resourceCulture);
            }
        }

        public static string STR_CONNECTING_TO_ARCHIVER {
            get {
                return ResourceManager.GetString("STR_CONNECTING_TO_ARCHIVER", resourceCulture);
            }
        }

        public static string STR_CONNECTING_TO_MEDIAROUTER {
            get {
                return ResourceManager.GetString("STR_CONNECTING_TO_MEDIAROUTER", resourceCulture);
            }
        }

        public static string STR_CONNECTING_TO_UNIT {
            get {
                return ResourceManager.GetString("STR_CONNECTING_TO_UNIT", resourceCulture);
            }
        }

        public static string STR_CONNECTION {
            get {
                return ResourceManager.GetString("STR_CONNECTION", resourceCulture);
            }
        }

        public static string STR_CONNECTION_CLOSED {
            get {
                return ResourceManager.GetString("STR_CONNECTION_CLOSED", resourceCulture);
            }
        }

        public static string STR_CONNECTION_HISTORY {
            get {
                return ResourceManager.GetString("STR_CONNECTION_HISTORY", resourceCulture);
            }
        }

        public static string STR_CONNECTION_NOT_SUCCESSFUL {
            get {
                return ResourceManager.GetString("STR_CONNECTION_NOT_SUCCESSFUL", resourceCulture);
            }
        }

        public static string STR_COPIED_TO_CLIPBOARD {
            get {
                return ResourceManager.GetString("STR_COPIED_TO_CLIPBOARD", resourceCulture);
            }
        }

        public static string STR_COPY_TO_CLIPBOARD {
            get {
                return ResourceManager.GetString("STR_COPY_TO_CLIPBOARD", resourceCulture);
            }
        }

        public static string STR_COPYRIGHT {
            get {
                return ResourceManager.GetString("STR_COPYRIGHT", resourceCulture);
            }
        }

        public static string STR_COULD_NOT_GET_DATA {
            get {
                return ResourceManager.GetString("STR_COULD_NOT_GET_DATA", resourceCulture);
            }
        }

        public static string STR_COULD_NOT_GET_DATA_FROM_UNIT {
            get {
                return ResourceManager.GetString("STR_COULD_NOT_GET_DATA_FROM_UNIT", resourceCulture);
            }
        }

        public static string STR_CUSTOM {
            get {
                return ResourceManager.GetString("STR_CUSTOM", resourceCulture);
            }
        }

        public static string STR_CUSTOM_RANGE {
            get {
                return ResourceManager.GetString("STR_CUSTOM_RANGE", resourceCulture);
            }
        }

        public static string Str_DarkMode {
            get {
                return ResourceManager.GetString("Str_DarkMode", resourceCulture);
            }
        }

        public static string STR_DATABASE_UPGRADE_REQUIRED {
            get {
                return ResourceManager.GetString("STR_DATABASE_UPGRADE_REQUIRED", resourceCulture);
            }
        }

        public static string STR_DAY_AGO {
            get {
                return ResourceManager.GetString("STR_DAY_AGO", resourceCulture);
            }
        }

        public static string STR_DAYS {
            get {
                return ResourceManager.GetString("STR_DAYS", resourceCulture);
            }
        }

        public static string STR_DAYS_AGO {
            get {
                return ResourceManager.GetString("STR_DAYS_AGO", resourceCulture);
            }
        }

        public static string STR_DEBUG_INFO {
            get {
                return ResourceManager.GetString("STR_DEBUG_INFO", resourceCulture);
            }
        }

        public static string STR_DECODING_STREAM {
            get {
                return ResourceManager.GetString("STR_DECODING_STREAM", resourceCulture);
            }
        }

        public static string Str_DefaultPage {
            get {
                return ResourceManager.GetString("Str_DefaultPage", resourceCulture);
            }
        }

        public static string STR_DELAYED_SEEK {
            get {
                return ResourceManager.GetString("STR_DELAYED_SEEK", resourceCulture);
            }
        }

        public static string STR_DELETE {
            get {
                return ResourceManager.GetString("STR_DELETE", resourceCulture);
            }
        }

        public static string STR_DELETE_ALL {
            get {
                return ResourceManager.GetString("STR_DELETE_ALL", resourceCulture);
            }
        }

        public static string STR_DEMO_LOGIN {
            get {
                return ResourceManager.GetString("STR_DEMO_LOGIN", resourceCulture);
            }
        }

        public static string STR_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_DESCRIPTION", resourceCulture);
            }
        }

        public static string STR_DEV_MODE {
            get {
                return ResourceManager.GetString("STR_DEV_MODE", resourceCulture);
            }
        }

        public static string STR_DIAGNOSTIC {
            get {
                return ResourceManager.GetString("STR_DIAGNOSTIC", resourceCulture);
            }
        }

        public static string STR_DIAGNOSTIC_SUMMARY_DEVICE {
            get {
                return ResourceManager.GetString("STR_DIAGNOSTIC_SUMMARY_DEVICE", resourceCulture);
            }
        }

        public static string STR_DIAGNOSTIC_SUMMARY_TRACER {
            get {
                return ResourceManager.GetString("STR_DIAGNOSTIC_SUMMARY_TRACER", resourceCulture);
            }
        }

        public static string STR_DIAGNOSTIC_TRACER_ID {
            get {
                return ResourceManager.GetString("STR_DIAGNOSTIC_TRACER_ID", resourceCulture);
            }
        }

        public static string STR_DIAGNOSTICS {
            get {
                return ResourceManager.GetString("STR_DIAGNOSTICS", resourceCulture);
            }
        }

        public static string STR_DIAGNOSTICS_FILTER {
            get {
                return ResourceManager.GetString("STR_DIAGNOSTICS_FILTER", resourceCulture);
            }
        }

        public static string STR_DIAGNOSTICS_SUMMARY {
            get {
                return ResourceManager.GetString("STR_DIAGNOSTICS_SUMMARY", resourceCulture);
            }
        }

        public static string STR_DIRECTORY {
            get {
                return ResourceManager.GetString("STR_DIRECTORY", resourceCulture);
            }
        }

        public static string STR_DISALLOWED_BY_SCHEDULE {
            get {
                return ResourceManager.GetString("STR_DISALLOWED_BY_SCHEDULE", resourceCulture);
            }
        }

        public static string STR_DISTANCE_UNIT {
            get {
                return ResourceManager.GetString("STR_DISTANCE_UNIT", resourceCulture);
            }
        }

        public static string STR_DONE {
            get {
                return ResourceManager.GetString("STR_DONE", resourceCulture);
            }
        }

        public static string STR_DURATION {
            get {
                return ResourceManager.GetString("STR_DURATION", resourceCulture);
            }
        }

        public static string STR_DURATION_TYPE {
            get {
                return ResourceManager.GetString("STR_DURATION_TYPE", resourceCulture);
            }
        }

        public static string STR_ENABLE_DEBUGGING {
            get {
                return ResourceManager.GetString("STR_ENABLE_DEBUGGING", resourceCulture);
            }
        }

        public static string STR_END_DATE_TIME {
            get {
                return ResourceManager.GetString("STR_END_DATE_TIME", resourceCulture);
            }
        }

        public static string STR_END_REACHED {
            get {
                return ResourceManager.GetString("STR_END_REACHED", resourceCulture);
            }
        }

        public static string STR_ENTITIES {
            get {
                return ResourceManager.GetString("STR_ENTITIES", resourceCulture);
            }
        }

        public static string STR_ENTITY_TYPES {
            get {
                return ResourceManager.GetString("STR_ENTITY_TYPES", resourceCulture);
            }
        }

        public static string STR_ERROR {
            get {
                return ResourceManager.GetString("STR_ERROR", resourceCulture);
            }
        }

        public static string STR_ERROR_APPLY_CHANGES {
            get {
                return ResourceManager.GetString("STR_ERROR_APPLY_CHANGES", resourceCulture);
            }
        }

        public static string STR_ERROR_CAMERAINACCESSIBLE {
            get {
                return ResourceManager.GetString("STR_ERROR_CAMERAINACCESSIBLE", resourceCulture);
            }
        }

        public static string STR_ERROR_CAMERAPERMISSIONS {
            get {
                return ResourceManager.GetString("STR_ERROR_CAMERAPERMISSIONS", resourceCulture);
            }
        }

        public static string STR_ERROR_ENABLE_TRACKING {
            get {
                return ResourceManager.GetString("STR_ERROR_ENABLE_TRACKING", resourceCulture);
            }
        }

        public static string STR_ERROR_EXECUTE_ACTION {
            get {
                return ResourceManager.GetString("STR_ERROR_EXECUTE_ACTION", resourceCulture);
            }
        }

        public static string STR_ERROR_FEATUREDISABLED {
            get {
                return ResourceManager.GetString("STR_ERROR_FEATUREDISABLED", resourceCulture);
            }
        }

        public static string STR_ERROR_FEATUREUNAVAILABLE {
            get {
                return ResourceManager.GetString("STR_ERROR_FEATUREUNAVAILABLE", resourceCulture);
            }
        }

        public static string STR_ERROR_GALLERYINACCESSIBLE {
            get {
                return ResourceManager.GetString("STR_ERROR_GALLERYINACCESSIBLE", resourceCulture);
            }
        }

        public static string STR_ERROR_GALLERYPERMISSIONS {
            get {
                return ResourceManager.GetString("STR_ERROR_GALLERYPERMISSIONS", resourceCulture);
            }
        }

        public static string STR_ERROR_INSUFFICIENTSECURITYLEVEL {
            get {
                return ResourceManager.GetString("STR_ERROR_INSUFFICIENTSECURITYLEVEL", resourceCulture);
            }
        }

        public static string STR_ERROR_OPEN_PAGE {
            get {
                return ResourceManager.GetString("STR_ERROR_OPEN_PAGE", resourceCulture);
            }
        }

        public static string STR_ERROR_REFRESH_PAGE {
            get {
                return ResourceManager.GetString("STR_ERROR_REFRESH_PAGE", resourceCulture);
            }
        }

        public static string STR_ERROR_SAVESNAPSHOT {
            get {
                return ResourceManager.GetString("STR_ERROR_SAVESNAPSHOT", resourceCulture);
            }
        }

        public static string STR_ERROR_SENDING_MESSAGE {
            get {
                return ResourceManager.GetString("STR_ERROR_SENDING_MESSAGE", resourceCulture);
            }
        }

        public static string STR_ERROR_SESSION_EXPIRED {
            get {
                return ResourceManager.GetString("STR_ERROR_SESSION_EXPIRED", resourceCulture);
            }
        }

        public static string STR_ERROR_VIDEOOVERCELLULAR {
            get {
                return ResourceManager.GetString("STR_ERROR_VIDEOOVERCELLULAR", resourceCulture);
            }
        }

        public static string STR_ERROR_VIDEOOVERCELLULAR_DETAIL {
            get {
                return ResourceManager.GetString("STR_ERROR_VIDEOOVERCELLULAR_DETAIL", resourceCulture);
            }
        }

        public static string STR_ERROR_WAITING_FOR_OFFLINE_SOURCE {
            get {
                return ResourceManager.GetString("STR_ERROR_WAITING_FOR_OFFLINE_SOURCE", resourceCulture);
            }
        }

        public static string STR_EVENT {
            get {
                return ResourceManager.GetString("STR_EVENT", resourceCulture);
            }
        }

        public static string STR_EVENTS {
            get {
                return ResourceManager.GetString("STR_EVENTS", resourceCulture);
            }
        }

        public static string STR_EXCEED_FAVORITES_LIMIT {
            get {
                return ResourceManager.GetString("STR_EXCEED_FAVORITES_LIMIT", resourceCulture);
            }
        }

        public static string STR_EXIT {
            get {
                return ResourceManager.GetString("STR_EXIT", resourceCulture);
            }
        }

        public static string STR_EXPERIMENTAL {
            get {
                return ResourceManager.GetString("STR_EXPERIMENTAL", resourceCulture);
            }
        }

        public static string STR_EXPORT {
            get {
                return ResourceManager.GetString("STR_EXPORT", resourceCulture);
            }
        }

        public static string STR_EXPORT_FORMAT {
            get {
                return ResourceManager.GetString("STR_EXPORT_FORMAT", resourceCulture);
            }
        }

        public static string STR_EXPORT_FORMAT_PLAINTEXT {
            get {
                return ResourceManager.GetString("STR_EXPORT_FORMAT_PLAINTEXT", resourceCulture);
            }
        }

        public static string STR_EXPORT_SIZE_TOO_BIG {
            get {
                return ResourceManager.GetString("STR_EXPORT_SIZE_TOO_BIG", resourceCulture);
            }
        }

        public static string STR_FAILED_TO_UPDATE_FAVORITES {
            get {
                return ResourceManager.GetString("STR_FAILED_TO_UPDATE_FAVORITES", resourceCulture);
            }
        }

        public static string STR_FAILURE {
            get {
                return ResourceManager.GetString("STR_FAILURE", resourceCulture);
            }
        }

        public static string STR_FAMERATE {
            get {
                return ResourceManager.GetString("STR_FAMERATE", resourceCulture);
            }
        }

        public static string STR_FAVORITES {
            get {
                return ResourceManager.GetString("STR_FAVORITES", resourceCulture);
            }
        }

        public static string STR_FEEDBACK_TEXT {
            get {
                return ResourceManager.GetString("STR_FEEDBACK_TEXT", resourceCulture);
            }
        }

        public static string STR_FILTERS {
            get {
                return ResourceManager.GetString("STR_FILTERS", resourceCulture);
            }
        }

        public static string STR_FROM {
            get {
                return ResourceManager.GetString("STR_FROM", resourceCulture);
            }
        }

        public static string STR_GENERAL {
            get {
                return ResourceManager.GetString("STR_GENERAL", resourceCulture);
            }
        }

        public static string Str_GenImprovProgram {
            get {
                return ResourceManager.GetString("Str_GenImprovProgram", resourceCulture);
            }
        }

        public static string Str_Go {
            get {
                return ResourceManager.GetString("Str_Go", resourceCulture);
            }
        }

        public static string STR_GO_TO_SPECIFIC_TIME {
            get {
                return ResourceManager.GetString("STR_GO_TO_SPECIFIC_TIME", resourceCulture);
            }
        }

        public static string Str_Gunshots {
            get {
                return ResourceManager.GetString("Str_Gunshots", resourceCulture);
            }
        }

        public static string STR_HIDE {
            get {
                return ResourceManager.GetString("STR_HIDE", resourceCulture);
            }
        }

        public static string STR_HIGH_QUALITY {
            get {
                return ResourceManager.GetString("STR_HIGH_QUALITY", resourceCulture);
            }
        }

        public static string STR_HIGH_RESOLUTION {
            get {
                return ResourceManager.GetString("STR_HIGH_RESOLUTION", resourceCulture);
            }
        }

        public static string STR_HOST_UNREACHABLE {
            get {
                return ResourceManager.GetString("STR_HOST_UNREACHABLE", resourceCulture);
            }
        }

        public static string STR_HOT_ACTIONS {
            get {
                return ResourceManager.GetString("STR_HOT_ACTIONS", resourceCulture);
            }
        }

        public static string STR_HOUR_AGO {
            get {
                return ResourceManager.GetString("STR_HOUR_AGO", resourceCulture);
            }
        }

        public static string STR_HOURS {
            get {
                return ResourceManager.GetString("STR_HOURS", resourceCulture);
            }
        }

        public static string STR_HOURS_AGO {
            get {
                return ResourceManager.GetString("STR_HOURS_AGO", resourceCulture);
            }
        }

        public static string STR_ID {
            get {
                return ResourceManager.GetString("STR_ID", resourceCulture);
            }
        }

        public static string STR_IMPERIAL {
            get {
                return ResourceManager.GetString("STR_IMPERIAL", resourceCulture);
            }
        }

        public static string Str_InAppNotifications {
            get {
                return ResourceManager.GetString("Str_InAppNotifications", resourceCulture);
            }
        }

        public static string Str_Inbox {
            get {
                return ResourceManager.GetString("Str_Inbox", resourceCulture);
            }
        }

        public static string STR_INCLUDED {
            get {
                return ResourceManager.GetString("STR_INCLUDED", resourceCulture);
            }
        }

        public static string STR_INCLUDED_NOT {
            get {
                return ResourceManager.GetString("STR_INCLUDED_NOT", resourceCulture);
            }
        }

        public static string STR_INITIALIZING {
            get {
                return ResourceManager.GetString("STR_INITIALIZING", resourceCulture);
            }
        }

        public static string STR_INSUFFICENT_SECURITY_INFORMATION {
            get {
                return ResourceManager.GetString("STR_INSUFFICENT_SECURITY_INFORMATION", resourceCulture);
            }
        }

        public static string STR_INSUFFICIENT_PRIVILEGE_TO_VIEW_CAMERA {
            get {
                return ResourceManager.GetString("STR_INSUFFICIENT_PRIVILEGE_TO_VIEW_CAMERA", resourceCulture);
            }
        }

        public static string STR_INSUFFICIENT_PRIVILEGES {
            get {
                return ResourceManager.GetString("STR_INSUFFICIENT_PRIVILEGES", resourceCulture);
            }
        }

        public static string STR_INSUFFICIENT_SECURITY_INFORMATION {
            get {
                return ResourceManager.GetString("STR_INSUFFICIENT_SECURITY_INFORMATION", resourceCulture);
            }
        }

        public static string STR_INVALID_CREDENTIALS {
            get {
                return ResourceManager.GetString("STR_INVALID_CREDENTIALS", resourceCulture);
            }
        }

        public static string Str_Investigate {
            get {
                return ResourceManager.GetString("Str_Investigate", resourceCulture);
            }
        }

        public static string STR_INVESTIGATED_BY {
            get {
                return ResourceManager.GetString("STR_INVESTIGATED_BY", resourceCulture);
            }
        }

        public static string STR_INVESTIGATED_ON {
            get {
                return ResourceManager.GetString("STR_INVESTIGATED_ON", resourceCulture);
            }
        }

        public static string STR_ITEMS {
            get {
                return ResourceManager.GetString("STR_ITEMS", resourceCulture);
            }
        }

        public static string STR_LABEL_ACCEPT {
            get {
                return ResourceManager.GetString("STR_LABEL_ACCEPT", resourceCulture);
            }
        }

        public static string STR_LABEL_CONFIRMATION_REQUIRED {
            get {
                return ResourceManager.GetString("STR_LABEL_CONFIRMATION_REQUIRED", resourceCulture);
            }
        }

        public static string STR_LABEL_EDIT_PRESET_FAVORITES {
            get {
                return ResourceManager.GetString("STR_LABEL_EDIT_PRESET_FAVORITES", resourceCulture);
            }
        }

        public static string STR_LABEL_HOME {
            get {
                return ResourceManager.GetString("STR_LABEL_HOME", resourceCulture);
            }
        }
    }
}
