#pragma warning disable 1591

namespace Lantedor.Resources.Resources {
    
    
    public partial class Resources {
        
        public static string STE_EVENT_VIDEOANALYTICS_DIGITALAUTOTRACKING_START {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_DIGITALAUTOTRACKING_START", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_DIGITALAUTOTRACKING_STOP {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_DIGITALAUTOTRACKING_STOP", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_DIRECTION_ALARM {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_DIRECTION_ALARM", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_FACE_DETECTED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_FACE_DETECTED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_FACE_RECOGNIZED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_FACE_RECOGNIZED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_HEAT_MAP_CHANGED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_HEAT_MAP_CHANGED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_IN_SIGHT {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_IN_SIGHT", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_OUT_OF_SIGHT {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_OUT_OF_SIGHT", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_READING {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_LICENSE_PLATE_READING", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_CONDITION_CHANGE {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_CONDITION_CHANGE", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_COUNT_CHANGED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_COUNT_CHANGED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_CROSSED_LINE {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_CROSSED_LINE", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_DETECTED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_DETECTED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_DIRECTION_CHANGED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_DIRECTION_CHANGED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_ENTERED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_ENTERED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_EXITED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_EXITED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_FALL {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_FALL", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_FOLLOWING_ROUTE {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_FOLLOWING_ROUTE", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_IGNORED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_IGNORED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_IN_FIELD {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_IN_FIELD", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_LEFT {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_LEFT", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_LOITERING {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_LOITERING", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_MERGED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_MERGED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_REMOVED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_REMOVED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_RUN {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_RUN", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_SLIDE {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_SLIDE", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_SPLIT {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_SPLIT", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_STOPPED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_STOPPED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_OBJECT_VELOCITY_CHANGED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_OBJECT_VELOCITY_CHANGED", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_TAILGATING {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_TAILGATING", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_TAMPERING {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_TAMPERING", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_TAMPERING_OFF {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_TAMPERING_OFF", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_TEMPERATURE_DETECTION_OFF {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_TEMPERATURE_DETECTION_OFF", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_TEMPERATURE_DETECTION_ON {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_TEMPERATURE_DETECTION_ON", resourceCulture);
            }
        }
        
        public static string STE_EVENT_VIDEOANALYTICS_UNDEFINED {
            get {
                return ResourceManager.GetString("STE_EVENT_VIDEOANALYTICS_UNDEFINED", resourceCulture);
            }
        }
        
        public static string STE_FEATURE_NAME_LATEST_FEATURES {
            get {
                return ResourceManager.GetString("STE_FEATURE_NAME_LATEST_FEATURES", resourceCulture);
            }
        }
        
        public static string STE_FEATURE_NAME_V1 {
            get {
                return ResourceManager.GetString("STE_FEATURE_NAME_V1", resourceCulture);
            }
        }
        
        public static string STE_INCIDENT_CREATED {
            get {
                return ResourceManager.GetString("STE_INCIDENT_CREATED", resourceCulture);
            }
        }
        
        public static string STE_INCLUDE_SURROUNDING_CAMERAS {
            get {
                return ResourceManager.GetString("STE_INCLUDE_SURROUNDING_CAMERAS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ABNORMAL_INPUTS {
            get {
                return ResourceManager.GetString("STE_LABEL_ABNORMAL_INPUTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ABNORMAL_STATES_ONLY {
            get {
                return ResourceManager.GetString("STE_LABEL_ABNORMAL_STATES_ONLY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ABORT_SIGN_IN {
            get {
                return ResourceManager.GetString("STE_LABEL_ABORT_SIGN_IN", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACCEPT_READ {
            get {
                return ResourceManager.GetString("STE_LABEL_ACCEPT_READ", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACCESS_RIGHTS {
            get {
                return ResourceManager.GetString("STE_LABEL_ACCESS_RIGHTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACCESS_RULES {
            get {
                return ResourceManager.GetString("STE_LABEL_ACCESS_RULES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACCESSCONTROL {
            get {
                return ResourceManager.GetString("STE_LABEL_ACCESSCONTROL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACTIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_ACTIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACTIVATE {
            get {
                return ResourceManager.GetString("STE_LABEL_ACTIVATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACTIVATION {
            get {
                return ResourceManager.GetString("STE_LABEL_ACTIVATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACTIVE {
            get {
                return ResourceManager.GetString("STE_LABEL_ACTIVE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADD {
            get {
                return ResourceManager.GetString("STE_LABEL_ADD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADD_A_SYSTEM {
            get {
                return ResourceManager.GetString("STE_LABEL_ADD_A_SYSTEM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADD_DOCUMENT {
            get {
                return ResourceManager.GetString("STE_LABEL_ADD_DOCUMENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADD_FAVORITES {
            get {
                return ResourceManager.GetString("STE_LABEL_ADD_FAVORITES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADD_TO_HOTLIST {
            get {
                return ResourceManager.GetString("STE_LABEL_ADD_TO_HOTLIST", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADDED_ON {
            get {
                return ResourceManager.GetString("STE_LABEL_ADDED_ON", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADDRESSBOOK {
            get {
                return ResourceManager.GetString("STE_LABEL_ADDRESSBOOK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADVANCED {
            get {
                return ResourceManager.GetString("STE_LABEL_ADVANCED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AFTER_FIRST_USE {
            get {
                return ResourceManager.GetString("STE_LABEL_AFTER_FIRST_USE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ALARM_ACTIVE {
            get {
                return ResourceManager.GetString("STE_LABEL_ALARM_ACTIVE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ALARM_ENTRY_DELAY {
            get {
                return ResourceManager.GetString("STE_LABEL_ALARM_ENTRY_DELAY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ALARM_NONE {
            get {
                return ResourceManager.GetString("STE_LABEL_ALARM_NONE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ALARM_SILENCED {
            get {
                return ResourceManager.GetString("STE_LABEL_ALARM_SILENCED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ALARM_STATE {
            get {
                return ResourceManager.GetString("STE_LABEL_ALARM_STATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ALERTS {
            get {
                return ResourceManager.GetString("STE_LABEL_ALERTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ALIAS {
            get {
                return ResourceManager.GetString("STE_LABEL_ALIAS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ALL_RULES {
            get {
                return ResourceManager.GetString("STE_LABEL_ALL_RULES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AND_COMMENT {
            get {
                return ResourceManager.GetString("STE_LABEL_AND_COMMENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AREA_ACTIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_AREA_ACTIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ARM_AREA {
            get {
                return ResourceManager.GetString("STE_LABEL_ARM_AREA", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ARMING {
            get {
                return ResourceManager.GetString("STE_LABEL_ARMING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ARMING_TYPE {
            get {
                return ResourceManager.GetString("STE_LABEL_ARMING_TYPE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ASPECT_RATIO {
            get {
                return ResourceManager.GetString("STE_LABEL_ASPECT_RATIO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AUDIO {
            get {
                return ResourceManager.GetString("STE_LABEL_AUDIO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AUTHENTICATE_TO_ENABLE_BIOMETRICS {
            get {
                return ResourceManager.GetString("STE_LABEL_AUTHENTICATE_TO_ENABLE_BIOMETRICS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AUTHENTICATE_WITH_BIOMETRICS {
            get {
                return ResourceManager.GetString("STE_LABEL_AUTHENTICATE_WITH_BIOMETRICS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AUTHENTICATION {
            get {
                return ResourceManager.GetString("STE_LABEL_AUTHENTICATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AUTO_SIGNIN {
            get {
                return ResourceManager.GetString("STE_LABEL_AUTO_SIGNIN", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AUTOMATIC_LOCK {
            get {
                return ResourceManager.GetString("STE_LABEL_AUTOMATIC_LOCK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BACK {
            get {
                return ResourceManager.GetString("STE_LABEL_BACK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BIOMETRICS {
            get {
                return ResourceManager.GetString("STE_LABEL_BIOMETRICS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BIOMETRICS_ACTIVATED {
            get {
                return ResourceManager.GetString("STE_LABEL_BIOMETRICS_ACTIVATED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BIOMETRICS_COULD_NOT_BE_ACTIVATED {
            get {
                return ResourceManager.GetString("STE_LABEL_BIOMETRICS_COULD_NOT_BE_ACTIVATED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BIOMETRICS_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("STE_LABEL_BIOMETRICS_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BYPASS {
            get {
                return ResourceManager.GetString("STE_LABEL_BYPASS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BYPASS_INPUT {
            get {
                return ResourceManager.GetString("STE_LABEL_BYPASS_INPUT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BYPASSED {
            get {
                return ResourceManager.GetString("STE_LABEL_BYPASSED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALL {
            get {
                return ResourceManager.GetString("STE_LABEL_CALL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALL_STATE_SETUP {
            get {
                return ResourceManager.GetString("STE_LABEL_CALL_STATE_SETUP", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLING {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLS {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLSTATE_ENDED {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLSTATE_ENDED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLSTATE_LOCALLY_HELD {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLSTATE_LOCALLY_HELD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLSTATE_ONGOING {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLSTATE_ONGOING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLSTATE_REJECTED {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLSTATE_REJECTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLSTATE_REMOTELY_HELD {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLSTATE_REMOTELY_HELD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLSTATE_RINGING {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLSTATE_RINGING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CALLSTATE_TRANSFERRING {
            get {
                return ResourceManager.GetString("STE_LABEL_CALLSTATE_TRANSFERRING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CAN_ESCORT_VISITORS {
            get {
                return ResourceManager.GetString("STE_LABEL_CAN_ESCORT_VISITORS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CARDHOLDER_STATUS {
            get {
                return ResourceManager.GetString("STE_LABEL_CARDHOLDER_STATUS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CARDHOLDERS {
            get {
                return ResourceManager.GetString("STE_LABEL_CARDHOLDERS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CHANGE_PRIORITY {
            get {
                return ResourceManager.GetString("STE_LABEL_CHANGE_PRIORITY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CHANGE_STATE {
            get {
                return ResourceManager.GetString("STE_LABEL_CHANGE_STATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CHANGE_VIDEO {
            get {
                return ResourceManager.GetString("STE_LABEL_CHANGE_VIDEO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CHANGED {
            get {
                return ResourceManager.GetString("STE_LABEL_CHANGED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CHECK_IN {
            get {
                return ResourceManager.GetString("STE_LABEL_CHECK_IN", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CHECK_OUT {
            get {
                return ResourceManager.GetString("STE_LABEL_CHECK_OUT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CHOOSE_A_VIDEO {
            get {
                return ResourceManager.GetString("STE_LABEL_CHOOSE_A_VIDEO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CLEAR_ALIAS {
            get {
                return ResourceManager.GetString("STE_LABEL_CLEAR_ALIAS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CLEAR_SAVED_SETTINGS {
            get {
                return ResourceManager.GetString("STE_LABEL_CLEAR_SAVED_SETTINGS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_COLLECTING_LOGON_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LABEL_COLLECTING_LOGON_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_COMMENT_OPTIONAL {
            get {
                return ResourceManager.GetString("STE_LABEL_COMMENT_OPTIONAL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_COMPLETE {
            get {
                return ResourceManager.GetString("STE_LABEL_COMPLETE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONNECT {
            get {
                return ResourceManager.GetString("STE_LABEL_CONNECT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONNECT_NEW_SYSTEM {
            get {
                return ResourceManager.GetString("STE_LABEL_CONNECT_NEW_SYSTEM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONNECT_TO_SYSTEM {
            get {
                return ResourceManager.GetString("STE_LABEL_CONNECT_TO_SYSTEM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONNECT_TO_YOUR_SYSTEM {
            get {
                return ResourceManager.GetString("STE_LABEL_CONNECT_TO_YOUR_SYSTEM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONNECTING {
            get {
                return ResourceManager.GetString("STE_LABEL_CONNECTING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONNECTING_TO_DIRECTORY {
            get {
                return ResourceManager.GetString("STE_LABEL_CONNECTING_TO_DIRECTORY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONTACTS {
            get {
                return ResourceManager.GetString("STE_LABEL_CONTACTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONTEXT {
            get {
                return ResourceManager.GetString("STE_LABEL_CONTEXT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONTINUE_NOT_RECOMMENDED {
            get {
                return ResourceManager.GetString("STE_LABEL_CONTINUE_NOT_RECOMMENDED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONTINUE_PROCEDURE {
            get {
                return ResourceManager.GetString("STE_LABEL_CONTINUE_PROCEDURE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_COORDINATES {
            get {
                return ResourceManager.GetString("STE_LABEL_COORDINATES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CREDENTIALS {
            get {
                return ResourceManager.GetString("STE_LABEL_CREDENTIALS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CURRENT {
            get {
                return ResourceManager.GetString("STE_LABEL_CURRENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CURRENT_POSITION {
            get {
                return ResourceManager.GetString("STE_LABEL_CURRENT_POSITION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DATE_AT_TIME {
            get {
                return ResourceManager.GetString("STE_LABEL_DATE_AT_TIME", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DAYS_AGO_AT {
            get {
                return ResourceManager.GetString("STE_LABEL_DAYS_AGO_AT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DEACTIVATE {
            get {
                return ResourceManager.GetString("STE_LABEL_DEACTIVATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DEFAULT {
            get {
                return ResourceManager.GetString("STE_LABEL_DEFAULT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DELAY {
            get {
                return ResourceManager.GetString("STE_LABEL_DELAY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DELAY_BETWEEN_TESTS {
            get {
                return ResourceManager.GetString("STE_LABEL_DELAY_BETWEEN_TESTS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DEMO_DIRECTORY {
            get {
                return ResourceManager.GetString("STE_LABEL_DEMO_DIRECTORY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DEMO_SYSTEM {
            get {
                return ResourceManager.GetString("STE_LABEL_DEMO_SYSTEM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DESCRIPTION {
            get {
                return ResourceManager.GetString("STE_LABEL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DESCRIPTION_TEXT {
            get {
                return ResourceManager.GetString("STE_LABEL_DESCRIPTION_TEXT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DIRECTORY_PLACEHOLDER {
            get {
                return ResourceManager.GetString("STE_LABEL_DIRECTORY_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DIRECTORY_TRUSTED {
            get {
                return ResourceManager.GetString("STE_LABEL_DIRECTORY_TRUSTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DIRECTORY_UNTRUSTED {
            get {
                return ResourceManager.GetString("STE_LABEL_DIRECTORY_UNTRUSTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISABLE {
            get {
                return ResourceManager.GetString("STE_LABEL_DISABLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISARMED_NOT_READY {
            get {
                return ResourceManager.GetString("STE_LABEL_DISARMED_NOT_READY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISARMED_READY_TO_ARM {
            get {
                return ResourceManager.GetString("STE_LABEL_DISARMED_READY_TO_ARM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISCARD {
            get {
                return ResourceManager.GetString("STE_LABEL_DISCARD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISCARD_READ {
            get {
                return ResourceManager.GetString("STE_LABEL_DISCARD_READ", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISMISS {
            get {
                return ResourceManager.GetString("STE_LABEL_DISMISS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISPLAY_OPTIONS {
            get {
                return ResourceManager.GetString("STE_LABEL_DISPLAY_OPTIONS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DOCUMENTS_ATTACHED_NUMBER {
            get {
                return ResourceManager.GetString("STE_LABEL_DOCUMENTS_ATTACHED_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DOOR_OVERRIDDEN {
            get {
                return ResourceManager.GetString("STE_LABEL_DOOR_OVERRIDDEN", resourceCulture);
            }
        }
        
        public static string STE_LABEL_EDIT {
            get {
                return ResourceManager.GetString("STE_LABEL_EDIT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_EDIT_CONTEXT {
            get {
                return ResourceManager.GetString("STE_LABEL_EDIT_CONTEXT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_EDIT_DOCUMENT {
            get {
                return ResourceManager.GetString("STE_LABEL_EDIT_DOCUMENT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_EDIT_PROCEDURE {
            get {
                return ResourceManager.GetString("STE_LABEL_EDIT_PROCEDURE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_EDIT_READ {
            get {
                return ResourceManager.GetString("STE_LABEL_EDIT_READ", resourceCulture);
            }
        }
        
        public static string STE_LABEL_EMAIL {
            get {
                return ResourceManager.GetString("STE_LABEL_EMAIL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ENABLE {
            get {
                return ResourceManager.GetString("STE_LABEL_ENABLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ENTER_CREDENTIALS {
            get {
                return ResourceManager.GetString("STE_LABEL_ENTER_CREDENTIALS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ENTER_DIRECTORY_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LABEL_ENTER_DIRECTORY_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ENTER_SERVER {
            get {
                return ResourceManager.GetString("STE_LABEL_ENTER_SERVER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ENTITY {
            get {
                return ResourceManager.GetString("STE_LABEL_ENTITY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ENTITY_TYPE_NAME_AUTOMATION {
            get {
                return ResourceManager.GetString("STE_LABEL_ENTITY_TYPE_NAME_AUTOMATION", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
