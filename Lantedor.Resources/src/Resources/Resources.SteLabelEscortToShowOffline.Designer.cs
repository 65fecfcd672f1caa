namespace Lantedor.Resources.Resources {
    public partial class Resources {
        
        public static string STE_LABEL_ESCORT_REQUIRED {
            get {
                return ResourceManager.GetString("STE_LABEL_ESCORT_REQUIRED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ESCORTS {
            get {
                return ResourceManager.GetString("STE_LABEL_ESCORTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_EXPIRATION {
            get {
                return ResourceManager.GetString("STE_LABEL_EXPIRATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_EXTERNAL_ID {
            get {
                return ResourceManager.GetString("STE_LABEL_EXTERNAL_ID", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FAVORITES {
            get {
                return ResourceManager.GetString("STE_LABEL_FAVORITES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FAVORITES_SHOWN_HERE {
            get {
                return ResourceManager.GetString("STE_LABEL_FAVORITES_SHOWN_HERE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_DESCRIPTION_DSOP_LINKS {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_DESCRIPTION_DSOP_LINKS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_DESCRIPTION_FAVORITES {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_DESCRIPTION_FAVORITES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_DESCRIPTION_GERMAN_LANGUAGE {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_DESCRIPTION_GERMAN_LANGUAGE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_DESCRIPTION_MAC_COMPATIBILITY {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_DESCRIPTION_MAC_COMPATIBILITY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_DESCRIPTION_MINIMUM_OS_VERSION_IOS14_ANDROID_10 {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_DESCRIPTION_MINIMUM_OS_VERSION_IOS14_ANDROID_10", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_DESCRIPTION_NEW_SIGNIN {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_DESCRIPTION_NEW_SIGNIN", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_DESCRIPTION_SATELLITE_MAP {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_DESCRIPTION_SATELLITE_MAP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_DESCRIPTION_WHATSNEW {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_DESCRIPTION_WHATSNEW", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_NAME_DSOP_LINKS {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_NAME_DSOP_LINKS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_NAME_FAVORITES {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_NAME_FAVORITES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_NAME_MAC_COMPATIBILITY {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_NAME_MAC_COMPATIBILITY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_NAME_NEW_SIGNIN {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_NAME_NEW_SIGNIN", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_NAME_SATELLITE_MAP {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_NAME_SATELLITE_MAP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURE_NAME_WHATSNEW {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURE_NAME_WHATSNEW", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FEATURES {
            get {
                return ResourceManager.GetString("STE_LABEL_FEATURES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FILTER {
            get {
                return ResourceManager.GetString("STE_LABEL_FILTER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FIRST_NAME_ASCENDING {
            get {
                return ResourceManager.GetString("STE_LABEL_FIRST_NAME_ASCENDING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FIRST_NAME_DESCENDING {
            get {
                return ResourceManager.GetString("STE_LABEL_FIRST_NAME_DESCENDING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FORCE {
            get {
                return ResourceManager.GetString("STE_LABEL_FORCE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FORWARD {
            get {
                return ResourceManager.GetString("STE_LABEL_FORWARD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FORWARDED {
            get {
                return ResourceManager.GetString("STE_LABEL_FORWARDED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FRAME_RATE {
            get {
                return ResourceManager.GetString("STE_LABEL_FRAME_RATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FROM {
            get {
                return ResourceManager.GetString("STE_LABEL_FROM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_FROM_CONTACT_EXTENSION {
            get {
                return ResourceManager.GetString("STE_LABEL_FROM_CONTACT_EXTENSION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_GO_BACK {
            get {
                return ResourceManager.GetString("STE_LABEL_GO_BACK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_GROUPS {
            get {
                return ResourceManager.GetString("STE_LABEL_GROUPS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_H264_STREAM_USAGE {
            get {
                return ResourceManager.GetString("STE_LABEL_H264_STREAM_USAGE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_HELP {
            get {
                return ResourceManager.GetString("STE_LABEL_HELP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_HIT {
            get {
                return ResourceManager.GetString("STE_LABEL_HIT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_HIT_RULES {
            get {
                return ResourceManager.GetString("STE_LABEL_HIT_RULES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_HIT_RULES_TYPES {
            get {
                return ResourceManager.GetString("STE_LABEL_HIT_RULES_TYPES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_HITTYPE {
            get {
                return ResourceManager.GetString("STE_LABEL_HITTYPE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_HOLDCALL {
            get {
                return ResourceManager.GetString("STE_LABEL_HOLDCALL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_HORIZON_SYSTEM_SIGNIN {
            get {
                return ResourceManager.GetString("STE_LABEL_HORIZON_SYSTEM_SIGNIN", resourceCulture);
            }
        }
        
        public static string STE_LABEL_HOTLIST {
            get {
                return ResourceManager.GetString("STE_LABEL_HOTLIST", resourceCulture);
            }
        }
        
        public static string STE_LABEL_I_UNDERSTAND {
            get {
                return ResourceManager.GetString("STE_LABEL_I_UNDERSTAND", resourceCulture);
            }
        }
        
        public static string STE_LABEL_IMMEDIATELY {
            get {
                return ResourceManager.GetString("STE_LABEL_IMMEDIATELY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_IN_DAYS_AT {
            get {
                return ResourceManager.GetString("STE_LABEL_IN_DAYS_AT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INACTIVE {
            get {
                return ResourceManager.GetString("STE_LABEL_INACTIVE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INCIDENT_LOCATING {
            get {
                return ResourceManager.GetString("STE_LABEL_INCIDENT_LOCATING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INCIDENT_OWNERSHIP_CHANGED {
            get {
                return ResourceManager.GetString("STE_LABEL_INCIDENT_OWNERSHIP_CHANGED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INCIDENT_UNAVAILABLE {
            get {
                return ResourceManager.GetString("STE_LABEL_INCIDENT_UNAVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INCIDENTS {
            get {
                return ResourceManager.GetString("STE_LABEL_INCIDENTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INCOMING_CALLS {
            get {
                return ResourceManager.GetString("STE_LABEL_INCOMING_CALLS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INPUT_ACTIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_INPUT_ACTIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INPUT_STATE {
            get {
                return ResourceManager.GetString("STE_LABEL_INPUT_STATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INPUTS {
            get {
                return ResourceManager.GetString("STE_LABEL_INPUTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INSTANCES_OF {
            get {
                return ResourceManager.GetString("STE_LABEL_INSTANCES_OF", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INVALID_DIRECTORY_ENTRY {
            get {
                return ResourceManager.GetString("STE_LABEL_INVALID_DIRECTORY_ENTRY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_KEYPAD {
            get {
                return ResourceManager.GetString("STE_LABEL_KEYPAD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LAST_ACCESS {
            get {
                return ResourceManager.GetString("STE_LABEL_LAST_ACCESS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LAST_ACTIVATED {
            get {
                return ResourceManager.GetString("STE_LABEL_LAST_ACTIVATED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LAST_NAME_ASCENDING {
            get {
                return ResourceManager.GetString("STE_LABEL_LAST_NAME_ASCENDING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LAST_NAME_DESCENDING {
            get {
                return ResourceManager.GetString("STE_LABEL_LAST_NAME_DESCENDING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LATER {
            get {
                return ResourceManager.GetString("STE_LABEL_LATER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LATEST_ACTIVITY {
            get {
                return ResourceManager.GetString("STE_LABEL_LATEST_ACTIVITY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LAYERS {
            get {
                return ResourceManager.GetString("STE_LABEL_LAYERS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LINKS {
            get {
                return ResourceManager.GetString("STE_LABEL_LINKS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LIST_VIEW {
            get {
                return ResourceManager.GetString("STE_LABEL_LIST_VIEW", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LOADING {
            get {
                return ResourceManager.GetString("STE_LABEL_LOADING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LOCATION {
            get {
                return ResourceManager.GetString("STE_LABEL_LOCATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LOCATION_WHEN_IN_USE {
            get {
                return ResourceManager.GetString("STE_LABEL_LOCATION_WHEN_IN_USE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LOG_ON {
            get {
                return ResourceManager.GetString("STE_LABEL_LOG_ON", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MANUAL_CAPTURE {
            get {
                return ResourceManager.GetString("STE_LABEL_MANUAL_CAPTURE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MAP_SELECTED_LOCATION {
            get {
                return ResourceManager.GetString("STE_LABEL_MAP_SELECTED_LOCATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MASTER {
            get {
                return ResourceManager.GetString("STE_LABEL_MASTER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MASTER_ARMED {
            get {
                return ResourceManager.GetString("STE_LABEL_MASTER_ARMED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MAXIMUM_USER_REACHED {
            get {
                return ResourceManager.GetString("STE_LABEL_MAXIMUM_USER_REACHED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MICROPHONE {
            get {
                return ResourceManager.GetString("STE_LABEL_MICROPHONE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NAME {
            get {
                return ResourceManager.GetString("STE_LABEL_NAME", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NEVER {
            get {
                return ResourceManager.GetString("STE_LABEL_NEVER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NEXT {
            get {
                return ResourceManager.GetString("STE_LABEL_NEXT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_CAMERAS_FOUND {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_CAMERAS_FOUND", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_CARDHOLDERS_FOUND {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_CARDHOLDERS_FOUND", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_CONTEXT_IMAGE {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_CONTEXT_IMAGE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_DESCRIPTION {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_FAVORITES {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_FAVORITES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_ITEMS_TO_DISPLAY {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_ITEMS_TO_DISPLAY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_LPR_EVENT_RECEIVED {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_LPR_EVENT_RECEIVED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_MATCH_FOUND {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_MATCH_FOUND", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_MESSAGES {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_MESSAGES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_PLATE_IMAGE {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_PLATE_IMAGE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_RECENT_ACCESS {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_RECENT_ACCESS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NO_SYSTEM_SAVED {
            get {
                return ResourceManager.GetString("STE_LABEL_NO_SYSTEM_SAVED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NORMAL {
            get {
                return ResourceManager.GetString("STE_LABEL_NORMAL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NOTIFICATIONS_ALLOWED {
            get {
                return ResourceManager.GetString("STE_LABEL_NOTIFICATIONS_ALLOWED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NOTIFICATIONS_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("STE_LABEL_NOTIFICATIONS_NOT_ALLOWED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NUMBER_DISPLAYED_SYSTEMS {
            get {
                return ResourceManager.GetString("STE_LABEL_NUMBER_DISPLAYED_SYSTEMS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OCCURRED {
            get {
                return ResourceManager.GetString("STE_LABEL_OCCURRED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OFF {
            get {
                return ResourceManager.GetString("STE_LABEL_OFF", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OFFLINE {
            get {
                return ResourceManager.GetString("STE_LABEL_OFFLINE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ON {
            get {
                return ResourceManager.GetString("STE_LABEL_ON", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ONGOING_CALL {
            get {
                return ResourceManager.GetString("STE_LABEL_ONGOING_CALL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OPEN_MAP {
            get {
                return ResourceManager.GetString("STE_LABEL_OPEN_MAP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OPERATION_FAILED {
            get {
                return ResourceManager.GetString("STE_LABEL_OPERATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OPTIONAL {
            get {
                return ResourceManager.GetString("STE_LABEL_OPTIONAL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OPTIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_OPTIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OR {
            get {
                return ResourceManager.GetString("STE_LABEL_OR", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OTHER_LOGIN_OPTIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_OTHER_LOGIN_OPTIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OTHERS {
            get {
                return ResourceManager.GetString("STE_LABEL_OTHERS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OUTPUT_STATE_ACTIVE {
            get {
                return ResourceManager.GetString("STE_LABEL_OUTPUT_STATE_ACTIVE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OUTPUT_STATE_INACTIVE {
            get {
                return ResourceManager.GetString("STE_LABEL_OUTPUT_STATE_INACTIVE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OVERRIDDEN_STATUS {
            get {
                return ResourceManager.GetString("STE_LABEL_OVERRIDDEN_STATUS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OVERRIDE_SCHEDULE {
            get {
                return ResourceManager.GetString("STE_LABEL_OVERRIDE_SCHEDULE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OVERTIME {
            get {
                return ResourceManager.GetString("STE_LABEL_OVERTIME", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OWNER {
            get {
                return ResourceManager.GetString("STE_LABEL_OWNER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_OWNERSHIP {
            get {
                return ResourceManager.GetString("STE_LABEL_OWNERSHIP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PARTITIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_PARTITIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORDSTRENGTH_FAIR {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORDSTRENGTH_FAIR", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORDSTRENGTH_STRONG {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORDSTRENGTH_STRONG", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORDSTRENGTH_UNKNOWN {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORDSTRENGTH_UNKNOWN", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORDSTRENGTH_VERYSTRONG {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORDSTRENGTH_VERYSTRONG", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORDSTRENGTH_VERYWEAK {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORDSTRENGTH_VERYWEAK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORDSTRENGTH_WEAK {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORDSTRENGTH_WEAK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PATENTS {
            get {
                return ResourceManager.GetString("STE_LABEL_PATENTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PAYLOAD {
            get {
                return ResourceManager.GetString("STE_LABEL_PAYLOAD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PERIMETER {
            get {
                return ResourceManager.GetString("STE_LABEL_PERIMETER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PERIMETER_ARMED {
            get {
                return ResourceManager.GetString("STE_LABEL_PERIMETER_ARMED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PERMISSION {
            get {
                return ResourceManager.GetString("STE_LABEL_PERMISSION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PERMIT {
            get {
                return ResourceManager.GetString("STE_LABEL_PERMIT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PHONE_NUMBER {
            get {
                return ResourceManager.GetString("STE_LABEL_PHONE_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PLACE_ON_HOLD {
            get {
                return ResourceManager.GetString("STE_LABEL_PLACE_ON_HOLD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PLACE_ON_HOLD_INCIDENT {
            get {
                return ResourceManager.GetString("STE_LABEL_PLACE_ON_HOLD_INCIDENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PLATE {
            get {
                return ResourceManager.GetString("STE_LABEL_PLATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PLATE_NUMBER {
            get {
                return ResourceManager.GetString("STE_LABEL_PLATE_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PLATESTATE_SELECTION_TITLE {
            get {
                return ResourceManager.GetString("STE_LABEL_PLATESTATE_SELECTION_TITLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PREVIOUS_CONNECTIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_PREVIOUS_CONNECTIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRIORITIES {
            get {
                return ResourceManager.GetString("STE_LABEL_PRIORITIES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PROCEDURE_COMPLETED {
            get {
                return ResourceManager.GetString("STE_LABEL_PROCEDURE_COMPLETED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PROCEDURE_INTERRUPTED {
            get {
                return ResourceManager.GetString("STE_LABEL_PROCEDURE_INTERRUPTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_READ {
            get {
                return ResourceManager.GetString("STE_LABEL_READ", resourceCulture);
            }
        }
        
        public static string STE_LABEL_READ_EDITED_CAPTION {
            get {
                return ResourceManager.GetString("STE_LABEL_READ_EDITED_CAPTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_READRESULT_HIT {
            get {
                return ResourceManager.GetString("STE_LABEL_READRESULT_HIT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_READRESULT_NOPERMIT {
            get {
                return ResourceManager.GetString("STE_LABEL_READRESULT_NOPERMIT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_READRESULT_NOPLATE {
            get {
                return ResourceManager.GetString("STE_LABEL_READRESULT_NOPLATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_READRESULT_NOVALIDATION {
            get {
                return ResourceManager.GetString("STE_LABEL_READRESULT_NOVALIDATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_READRESULT_VALID {
            get {
                return ResourceManager.GetString("STE_LABEL_READRESULT_VALID", resourceCulture);
            }
        }
        
        public static string STE_LABEL_RECENTS {
            get {
                return ResourceManager.GetString("STE_LABEL_RECENTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_RECORD_FUSION {
            get {
                return ResourceManager.GetString("STE_LABEL_RECORD_FUSION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_REFRESH {
            get {
                return ResourceManager.GetString("STE_LABEL_REFRESH", resourceCulture);
            }
        }
        
        public static string STE_LABEL_RELEASE_OWNERSHIP {
            get {
                return ResourceManager.GetString("STE_LABEL_RELEASE_OWNERSHIP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_REMOVE {
            get {
                return ResourceManager.GetString("STE_LABEL_REMOVE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_REMOVE_SYSTEM {
            get {
                return ResourceManager.GetString("STE_LABEL_REMOVE_SYSTEM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_REQUEST_ACK_ALL {
            get {
                return ResourceManager.GetString("STE_LABEL_REQUEST_ACK_ALL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_REQUEST_ACK_ALL_BUTTON {
            get {
                return ResourceManager.GetString("STE_LABEL_REQUEST_ACK_ALL_BUTTON", resourceCulture);
            }
        }
        
        public static string STE_LABEL_REQUIRED {
            get {
                return ResourceManager.GetString("STE_LABEL_REQUIRED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_RESOLUTION {
            get {
                return ResourceManager.GetString("STE_LABEL_RESOLUTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_RESUME {
            get {
                return ResourceManager.GetString("STE_LABEL_RESUME", resourceCulture);
            }
        }
        
        public static string STE_LABEL_REVIEW_PROCEDURE {
            get {
                return ResourceManager.GetString("STE_LABEL_REVIEW_PROCEDURE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SAVED_SETTINGS_CONFIRMATION {
            get {
                return ResourceManager.GetString("STE_LABEL_SAVED_SETTINGS_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SCOPE {
            get {
                return ResourceManager.GetString("STE_LABEL_SCOPE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SEARCH_FOR_A_CARDHOLDER {
            get {
                return ResourceManager.GetString("STE_LABEL_SEARCH_FOR_A_CARDHOLDER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SEARCH_RESULTS {
            get {
                return ResourceManager.GetString("STE_LABEL_SEARCH_RESULTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SECOND {
            get {
                return ResourceManager.GetString("STE_LABEL_SECOND", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SECONDS {
            get {
                return ResourceManager.GetString("STE_LABEL_SECONDS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SECURITY {
            get {
                return ResourceManager.GetString("STE_LABEL_SECURITY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SELECT_A_DOCUMENT {
            get {
                return ResourceManager.GetString("STE_LABEL_SELECT_A_DOCUMENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SELECT_HORIZON_ENDPOINT {
            get {
                return ResourceManager.GetString("STE_LABEL_SELECT_HORIZON_ENDPOINT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SELECT_MAP {
            get {
                return ResourceManager.GetString("STE_LABEL_SELECT_MAP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SET_ALIAS {
            get {
                return ResourceManager.GetString("STE_LABEL_SET_ALIAS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_ACTIVE_CARDHOLDERS {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_ACTIVE_CARDHOLDERS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_EXPIRED_CARDHOLDERS {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_EXPIRED_CARDHOLDERS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_INACTIVE_CARDHOLDERS {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_INACTIVE_CARDHOLDERS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_OFFLINE_USERS {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_OFFLINE_USERS", resourceCulture);
            }
        }
    }
}
