namespace Lantedor.Resources.Resources {
    public partial class Resources {
        
        public static string STE_LABEL_SHOW_ON_MAP {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_ON_MAP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_ONLY_HITS {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_ONLY_HITS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_OTHER_INSTANCES {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_OTHER_INSTANCES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_PROCEDURE {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_PROCEDURE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_STATS {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_STATS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SIGN_IN_WITH {
            get {
                return ResourceManager.GetString("STE_LABEL_SIGN_IN_WITH", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SILENT_INCOMING_CALLS {
            get {
                return ResourceManager.GetString("STE_LABEL_SILENT_INCOMING_CALLS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SKIP {
            get {
                return ResourceManager.GetString("STE_LABEL_SKIP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SKIP_DRAWER_FOR_CAMERAS {
            get {
                return ResourceManager.GetString("STE_LABEL_SKIP_DRAWER_FOR_CAMERAS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SOP {
            get {
                return ResourceManager.GetString("STE_LABEL_SOP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SORT_BY {
            get {
                return ResourceManager.GetString("STE_LABEL_SORT_BY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_START_PROCEDURE {
            get {
                return ResourceManager.GetString("STE_LABEL_START_PROCEDURE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_START_TYPING {
            get {
                return ResourceManager.GetString("STE_LABEL_START_TYPING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STATEPROVINCE {
            get {
                return ResourceManager.GetString("STE_LABEL_STATEPROVINCE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STATES {
            get {
                return ResourceManager.GetString("STE_LABEL_STATES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STATUS_AVAILABLE {
            get {
                return ResourceManager.GetString("STE_LABEL_STATUS_AVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STATUS_AWAY {
            get {
                return ResourceManager.GetString("STE_LABEL_STATUS_AWAY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STATUS_BUSY {
            get {
                return ResourceManager.GetString("STE_LABEL_STATUS_BUSY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STATUS_DND {
            get {
                return ResourceManager.GetString("STE_LABEL_STATUS_DND", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STATUS_OFFLINE {
            get {
                return ResourceManager.GetString("STE_LABEL_STATUS_OFFLINE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STEP_AUTO_COMPLETED_WITH_OPTION {
            get {
                return ResourceManager.GetString("STE_LABEL_STEP_AUTO_COMPLETED_WITH_OPTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STREAMING {
            get {
                return ResourceManager.GetString("STE_LABEL_STREAMING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STREET {
            get {
                return ResourceManager.GetString("STE_LABEL_STREET", resourceCulture);
            }
        }
        
        public static string STE_LABEL_STRETCH_VIDEO_IN_TILE {
            get {
                return ResourceManager.GetString("STE_LABEL_STRETCH_VIDEO_IN_TILE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SWITCH_SERVER {
            get {
                return ResourceManager.GetString("STE_LABEL_SWITCH_SERVER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SYSTEMS {
            get {
                return ResourceManager.GetString("STE_LABEL_SYSTEMS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SYSTEMS_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LABEL_SYSTEMS_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TAKE_OWNERSHIP {
            get {
                return ResourceManager.GetString("STE_LABEL_TAKE_OWNERSHIP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TAKE_VIDEO {
            get {
                return ResourceManager.GetString("STE_LABEL_TAKE_VIDEO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TILE_VIEW {
            get {
                return ResourceManager.GetString("STE_LABEL_TILE_VIEW", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TIMESTAMP {
            get {
                return ResourceManager.GetString("STE_LABEL_TIMESTAMP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TO {
            get {
                return ResourceManager.GetString("STE_LABEL_TO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TODAY_AT {
            get {
                return ResourceManager.GetString("STE_LABEL_TODAY_AT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TOMORROW_AT {
            get {
                return ResourceManager.GetString("STE_LABEL_TOMORROW_AT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TRANSFER {
            get {
                return ResourceManager.GetString("STE_LABEL_TRANSFER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TRANSFERCALL {
            get {
                return ResourceManager.GetString("STE_LABEL_TRANSFERCALL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TRIGGER {
            get {
                return ResourceManager.GetString("STE_LABEL_TRIGGER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TRIGGER_INCIDENT {
            get {
                return ResourceManager.GetString("STE_LABEL_TRIGGER_INCIDENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TROUBLE {
            get {
                return ResourceManager.GetString("STE_LABEL_TROUBLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TRUSTED {
            get {
                return ResourceManager.GetString("STE_LABEL_TRUSTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TRY_ADJUSTING_CARDHOLDER_STATUS {
            get {
                return ResourceManager.GetString("STE_LABEL_TRY_ADJUSTING_CARDHOLDER_STATUS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TYPE {
            get {
                return ResourceManager.GetString("STE_LABEL_TYPE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_TYPES {
            get {
                return ResourceManager.GetString("STE_LABEL_TYPES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNABLE_PLAY_VIDEO {
            get {
                return ResourceManager.GetString("STE_LABEL_UNABLE_PLAY_VIDEO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNABLE_TO_OPEN_MAP {
            get {
                return ResourceManager.GetString("STE_LABEL_UNABLE_TO_OPEN_MAP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNAVAILABLE {
            get {
                return ResourceManager.GetString("STE_LABEL_UNAVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNBYPASS {
            get {
                return ResourceManager.GetString("STE_LABEL_UNBYPASS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNITS {
            get {
                return ResourceManager.GetString("STE_LABEL_UNITS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNLOCKDOOR {
            get {
                return ResourceManager.GetString("STE_LABEL_UNLOCKDOOR", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNREACHABLE {
            get {
                return ResourceManager.GetString("STE_LABEL_UNREACHABLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNREAD {
            get {
                return ResourceManager.GetString("STE_LABEL_UNREAD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNSAVED_CHANGES {
            get {
                return ResourceManager.GetString("STE_LABEL_UNSAVED_CHANGES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNTRUSTED {
            get {
                return ResourceManager.GetString("STE_LABEL_UNTRUSTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UPLOAD_WARNING {
            get {
                return ResourceManager.GetString("STE_LABEL_UPLOAD_WARNING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USE_BIOMETRICS {
            get {
                return ResourceManager.GetString("STE_LABEL_USE_BIOMETRICS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USE_BIOMETRICS_TO_ADD_EXTRA_SECUIRTY_LAYER {
            get {
                return ResourceManager.GetString("STE_LABEL_USE_BIOMETRICS_TO_ADD_EXTRA_SECUIRTY_LAYER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USE_CAMERA {
            get {
                return ResourceManager.GetString("STE_LABEL_USE_CAMERA", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USE_PASSWORD {
            get {
                return ResourceManager.GetString("STE_LABEL_USE_PASSWORD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USE_SEARCH {
            get {
                return ResourceManager.GetString("STE_LABEL_USE_SEARCH", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_ADDED_A_NOTE {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_ADDED_A_NOTE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_AGGREGATED_EVENT_ON {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_AGGREGATED_EVENT_ON", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_AGGREGATED_EVENT_TRIGGERED_BY_ON {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_AGGREGATED_EVENT_TRIGGERED_BY_ON", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_CHANGED_COMMENT_TO {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_CHANGED_COMMENT_TO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_CHANGED_DESCRIPTION_TO {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_CHANGED_DESCRIPTION_TO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_CHANGED_LOCATION_TO_COORDINATES {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_CHANGED_LOCATION_TO_COORDINATES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_CHANGED_LOCATION_TO_ENTITY_WITH_COORDINATES {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_CHANGED_LOCATION_TO_ENTITY_WITH_COORDINATES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_CHANGED_PROPERTY_TO {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_CHANGED_PROPERTY_TO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_CLEARED_PROPERTY {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_CLEARED_PROPERTY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_CLEARED_STATES_RESTRICTIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_CLEARED_STATES_RESTRICTIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_COMMENTED {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_COMMENTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_COMPLETED_STEP_WITH_OPTION {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_COMPLETED_STEP_WITH_OPTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_COMPLETED_STEP_WITH_OPTION_AND_COMMENT {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_COMPLETED_STEP_WITH_OPTION_AND_COMMENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_DISABLED_STATE {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_DISABLED_STATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_FORWARDED_INCIDENT_TO {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_FORWARDED_INCIDENT_TO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_LINKED_INCIDENT_X {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_LINKED_INCIDENT_X", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_LINKED_X_INCIDENTS {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_LINKED_X_INCIDENTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_RECEIVED_INCIDENT {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_RECEIVED_INCIDENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_RELEASED_OWNERSHIP {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_RELEASED_OWNERSHIP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_RESET_THE_USER_PROCEDURE_WITH_COMMENT {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_RESET_THE_USER_PROCEDURE_WITH_COMMENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_SKIPPED_STEP_WITH_COMMENT {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_SKIPPED_STEP_WITH_COMMENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_TOOK_OWNERSHIP {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_TOOK_OWNERSHIP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_TRANSFERRED_INCIDENT_TO {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_TRANSFERRED_INCIDENT_TO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_TRIGGERED_THE_INCIDENT {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_TRIGGERED_THE_INCIDENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_UNLINKED_INCIDENT_X {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_UNLINKED_INCIDENT_X", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_UNLINKED_X_INCIDENTS {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_UNLINKED_X_INCIDENTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USER_WENT_BACK_TO_THE_PREVIOUS_STEP {
            get {
                return ResourceManager.GetString("STE_LABEL_USER_WENT_BACK_TO_THE_PREVIOUS_STEP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USERS {
            get {
                return ResourceManager.GetString("STE_LABEL_USERS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USERS_PROCEDURE {
            get {
                return ResourceManager.GetString("STE_LABEL_USERS_PROCEDURE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VEHICLE_COLOR {
            get {
                return ResourceManager.GetString("STE_LABEL_VEHICLE_COLOR", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VEHICLE_MAKEMODEL {
            get {
                return ResourceManager.GetString("STE_LABEL_VEHICLE_MAKEMODEL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VEHICLE_TYPE {
            get {
                return ResourceManager.GetString("STE_LABEL_VEHICLE_TYPE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VERSION {
            get {
                return ResourceManager.GetString("STE_LABEL_VERSION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIDEO_DID_NOT_SUCCEED {
            get {
                return ResourceManager.GetString("STE_LABEL_VIDEO_DID_NOT_SUCCEED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIDEOERROR_TIMEDRIFT {
            get {
                return ResourceManager.GetString("STE_LABEL_VIDEOERROR_TIMEDRIFT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIDEOFORMAT_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STE_LABEL_VIDEOFORMAT_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIDEOINFO_LATENCY {
            get {
                return ResourceManager.GetString("STE_LABEL_VIDEOINFO_LATENCY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIDEOINFO_RENDERRESOLUTION {
            get {
                return ResourceManager.GetString("STE_LABEL_VIDEOINFO_RENDERRESOLUTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIDEOINFO_STREAMRESOLUTION {
            get {
                return ResourceManager.GetString("STE_LABEL_VIDEOINFO_STREAMRESOLUTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIEW {
            get {
                return ResourceManager.GetString("STE_LABEL_VIEW", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIEW_CAMERAS {
            get {
                return ResourceManager.GetString("STE_LABEL_VIEW_CAMERAS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIEW_PREVIOUS_EVENTS {
            get {
                return ResourceManager.GetString("STE_LABEL_VIEW_PREVIOUS_EVENTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VIEWING_MODE {
            get {
                return ResourceManager.GetString("STE_LABEL_VIEWING_MODE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VISITOR {
            get {
                return ResourceManager.GetString("STE_LABEL_VISITOR", resourceCulture);
            }
        }
        
        public static string STE_LABEL_VISITOR_HOSTS {
            get {
                return ResourceManager.GetString("STE_LABEL_VISITOR_HOSTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_WHEN_NOT_USED {
            get {
                return ResourceManager.GetString("STE_LABEL_WHEN_NOT_USED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_WITH_COMMENT {
            get {
                return ResourceManager.GetString("STE_LABEL_WITH_COMMENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_WRITE_SOMETHING_ELLIPSIS {
            get {
                return ResourceManager.GetString("STE_LABEL_WRITE_SOMETHING_ELLIPSIS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_YESTERDAY_AT {
            get {
                return ResourceManager.GetString("STE_LABEL_YESTERDAY_AT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_YIELDED_NO_RESULT {
            get {
                return ResourceManager.GetString("STE_LABEL_YIELDED_NO_RESULT", resourceCulture);
            }
        }
        
        public static string STE_LC_NEAR {
            get {
                return ResourceManager.GetString("STE_LC_NEAR", resourceCulture);
            }
        }
        
        public static string STE_LEARN_MORE {
            get {
                return ResourceManager.GetString("STE_LEARN_MORE", resourceCulture);
            }
        }
        
        public static string STE_LICENSE_INVALID_LICENSE_FOR_PROVIDER {
            get {
                return ResourceManager.GetString("STE_LICENSE_INVALID_LICENSE_FOR_PROVIDER", resourceCulture);
            }
        }
        
        public static string STE_MENU_ITEM_ACTIVATEPRIVACYPROTECTION {
            get {
                return ResourceManager.GetString("STE_MENU_ITEM_ACTIVATEPRIVACYPROTECTION", resourceCulture);
            }
        }
        
        public static string STE_MENU_ITEM_DEACTIVATEPRIVACYPROTECTION {
            get {
                return ResourceManager.GetString("STE_MENU_ITEM_DEACTIVATEPRIVACYPROTECTION", resourceCulture);
            }
        }
        
        public static string STE_MENU_ITEM_TEST_NETWORK {
            get {
                return ResourceManager.GetString("STE_MENU_ITEM_TEST_NETWORK", resourceCulture);
            }
        }
        
        public static string STE_MENU_MODIFY_SYSTEM {
            get {
                return ResourceManager.GetString("STE_MENU_MODIFY_SYSTEM", resourceCulture);
            }
        }
        
        public static string STE_MENU_RETURNTOCALL {
            get {
                return ResourceManager.GetString("STE_MENU_RETURNTOCALL", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ACCEPT_OR_DISCARD_READ {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ACCEPT_OR_DISCARD_READ", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_CONFIRM_AREA_NOT_READY {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONFIRM_AREA_NOT_READY", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_CONFIRM_ARM_THE_AREA {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONFIRM_ARM_THE_AREA", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_CONFIRM_REMOVE_PICTURE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONFIRM_REMOVE_PICTURE", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_CONFIRM_REPLACE_PICTURE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONFIRM_REPLACE_PICTURE", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_BADREQUEST {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_BADREQUEST", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_INTERNAL_SERVER_ERROR {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_INTERNAL_SERVER_ERROR", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNAUTHORIZED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNAUTHORIZED", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ANSWERING_FAILED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ANSWERING_FAILED", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_CANNOT_BE_EMPTY {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_CANNOT_BE_EMPTY", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_CANT_OPEN_MAP {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_CANT_OPEN_MAP", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_CHANGE_PASSWORD_DISABLED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_CHANGE_PASSWORD_DISABLED", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_CHANGE_PICTURE_DISABLED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_CHANGE_PICTURE_DISABLED", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_COMPASS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_COMPASS_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_CREATION_FAILED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_CREATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_DEBUGGER_ATTACHED_IN_PROD {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_DEBUGGER_ATTACHED_IN_PROD", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_DEMO_SYSTEM_UNAVAILABLE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_DEMO_SYSTEM_UNAVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_EMPTY_USERNAME {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_EMPTY_USERNAME", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_EMPTY_WEB_PLUGIN_ERROR {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_EMPTY_WEB_PLUGIN_ERROR", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ENROLL_GENERIC {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ENROLL_GENERIC", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ENROLL_NO_ARCHIVER_AVAILALBLE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ENROLL_NO_ARCHIVER_AVAILALBLE", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ENROLL_NO_PORT_AVAILABLE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ENROLL_NO_PORT_AVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ENROLL_STREAMING_FROM_ANOTHER_DEVICE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ENROLL_STREAMING_FROM_ANOTHER_DEVICE", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_ENROLL_UNABLE_START_SERVER {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_ENROLL_UNABLE_START_SERVER", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_FAILED_TO_ANSWER {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_FAILED_TO_ANSWER", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_FEEDBACK_ERROR {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_FEEDBACK_ERROR", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_FEEDBACK_FEATURE_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_FEEDBACK_FEATURE_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_FILE_TOO_LARGE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_FILE_TOO_LARGE", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_HORIZON_SYSTEM_SIGNIN {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_HORIZON_SYSTEM_SIGNIN", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_IDENTITY_PROVIDERS_CANNOT_BE_EXTRACTED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_IDENTITY_PROVIDERS_CANNOT_BE_EXTRACTED", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_INCIDENT_COMMAND_BAD_REQUEST {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_INCIDENT_COMMAND_BAD_REQUEST", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_INSUFFICIENT_PRIVILEGES_ADDRESS_BOOK {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_INSUFFICIENT_PRIVILEGES_ADDRESS_BOOK", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_INVALID_FORMAT {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_INVALID_FORMAT", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_LINK_DOMAIN {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_LINK_DOMAIN", resourceCulture);
            }
        }
        
        public static string STE_MESSAGE_ERROR_LINK_PROTOCOL {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ERROR_LINK_PROTOCOL", resourceCulture);
            }
        }
    }
}
