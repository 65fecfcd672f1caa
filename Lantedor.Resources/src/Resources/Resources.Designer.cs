using System.Globalization;
using System.Reflection;

namespace Lantedor.Resources.Resources
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Build.Tasks.StronglyTypedResourceBuilder", "15.1.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Lantedor.Resources.Resources.Resources", typeof(Resources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string STE_ACTION_ADD_COMMENT
        {
            get {
                return ResourceManager.GetString("STE_ACTION_ADD_COMMENT", resourceCulture);
            }
        }

        public static string STE_ACTION_CONTINUE
        {
            get {
                return ResourceManager.GetString("STE_ACTION_CONTINUE", resourceCulture);
            }
        }

        public static string STE_ACTION_DELETE_ALL_NOTIFICATIONS
        {
            get {
                return ResourceManager.GetString("STE_ACTION_DELETE_ALL_NOTIFICATIONS", resourceCulture);
            }
        }

        public static string STE_ACTION_DISCARD_CHANGES
        {
            get {
                return ResourceManager.GetString("STE_ACTION_DISCARD_CHANGES", resourceCulture);
            }
        }

        public static string STE_ACTION_GO_BACK_TO_SIGNIN
        {
            get {
                return ResourceManager.GetString("STE_ACTION_GO_BACK_TO_SIGNIN", resourceCulture);
            }
        }

        public static string STE_ACTION_MODIFY
        {
            get {
                return ResourceManager.GetString("STE_ACTION_MODIFY", resourceCulture);
            }
        }

        public static string STE_ACTION_MORE_DETAILS
        {
            get {
                return ResourceManager.GetString("STE_ACTION_MORE_DETAILS", resourceCulture);
            }
        }

        public static string STE_ACTION_SIGN_IN_WITH_OPENID
        {
            get {
                return ResourceManager.GetString("STE_ACTION_SIGN_IN_WITH_OPENID", resourceCulture);
            }
        }

        public static string STE_ACTION_SIGNIN
        {
            get {
                return ResourceManager.GetString("STE_ACTION_SIGNIN", resourceCulture);
            }
        }

        public static string STE_ACTION_START_TESTS
        {
            get {
                return ResourceManager.GetString("STE_ACTION_START_TESTS", resourceCulture);
            }
        }

        public static string STE_ACTION_STOP_TESTS
        {
            get {
                return ResourceManager.GetString("STE_ACTION_STOP_TESTS", resourceCulture);
            }
        }

        public static string STE_BUTTON_ACKNOWLEDGE_ALARM
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_ACKNOWLEDGE_ALARM", resourceCulture);
            }
        }

        public static string STE_BUTTON_ALPR_IMAGE_MANAGER_ZONE_SELECTION
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_ALPR_IMAGE_MANAGER_ZONE_SELECTION", resourceCulture);
            }
        }

        public static string STE_BUTTON_ARM
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_ARM", resourceCulture);
            }
        }

        public static string STE_BUTTON_DETAILS
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_DETAILS", resourceCulture);
            }
        }

        public static string STE_BUTTON_DISARM
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_DISARM", resourceCulture);
            }
        }

        public static string STE_BUTTON_GO_TO_INPUT
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_GO_TO_INPUT", resourceCulture);
            }
        }

        public static string STE_BUTTON_ITEM_PERMITS
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_ITEM_PERMITS", resourceCulture);
            }
        }

        public static string STE_BUTTON_ITEM_ZONES
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_ITEM_ZONES", resourceCulture);
            }
        }

        public static string STE_BUTTON_NEWREAD
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_NEWREAD", resourceCulture);
            }
        }

        public static string STE_BUTTON_RECONNECT
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_RECONNECT", resourceCulture);
            }
        }

        public static string STE_BUTTON_SILENCE_ALARM
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_SILENCE_ALARM", resourceCulture);
            }
        }

        public static string STE_BUTTON_TRIGGER_ALARM
        {
            get {
                return ResourceManager.GetString("STE_BUTTON_TRIGGER_ALARM", resourceCulture);
            }
        }

        public static string STE_CLEAR_SEARCH
        {
            get {
                return ResourceManager.GetString("STE_CLEAR_SEARCH", resourceCulture);
            }
        }

        public static string STE_CREATE_INCIDENT
        {
            get {
                return ResourceManager.GetString("STE_CREATE_INCIDENT", resourceCulture);
            }
        }

        public static string STE_DESCRIBE_SITUATION
        {
            get {
                return ResourceManager.GetString("STE_DESCRIBE_SITUATION", resourceCulture);
            }
        }

        public static string STE_DESCRIPTION_LATEST_FEATURES
        {
            get {
                return ResourceManager.GetString("STE_DESCRIPTION_LATEST_FEATURES", resourceCulture);
            }
        }

        public static string STE_DESCRIPTION_V1
        {
            get {
                return ResourceManager.GetString("STE_DESCRIPTION_V1", resourceCulture);
            }
        }

        public static string STE_ENTITY_CONTACT_TYPE_INTERCOM
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_CONTACT_TYPE_INTERCOM", resourceCulture);
            }
        }

        public static string STE_ENTITY_CONTACT_TYPE_RINGGROUP
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_CONTACT_TYPE_RINGGROUP", resourceCulture);
            }
        }

        public static string STE_ENTITY_COTNACT_TYPE_WORKSTATION
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_COTNACT_TYPE_WORKSTATION", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ACCESSPOINT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_AREA
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_AREA", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_DOOR
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_DOOR", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ELEVATOR
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ELEVATOR", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ZONE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTGROUP_ZONE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ACCESSPOINTRULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ACCESSPOINTRULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_AGENT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_AGENT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ALARM
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ALARM", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ANALOGMONITOR
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ANALOGMONITOR", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_APPLICATION
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_APPLICATION", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ASSET
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ASSET", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_AUTOPATROLLER
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_AUTOPATROLLER", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_BADGE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_BADGE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_CAMERA
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_CAMERA", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_CASHREGISTER
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_CASHREGISTER", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_CORRELATION
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_CORRELATION", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_COVERAGE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_COVERAGE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_CREDENTIAL
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_CREDENTIAL", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_CUSTOMENTITY
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_CUSTOMENTITY", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_DEFAULT_PARKING_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_DEFAULT_PARKING_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_DEVICE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_DEVICE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_DOORTEMPLATE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_DOORTEMPLATE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_FILE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_FILE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_FUSIONSTREAM
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_FUSIONSTREAM", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_GUEST
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_GUEST", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_INCIDENT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_INCIDENT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_INTERFACE_MODULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_INTERFACE_MODULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_INTERFACEMODULE_DEVICEDEFINITION
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_INTERFACEMODULE_DEVICEDEFINITION", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_INTRUSION_AREA
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_INTRUSION_AREA", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_INTRUSION_UNIT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_INTRUSION_UNIT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_KEYBOARD
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_KEYBOARD", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_LPR_HOTLIST_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_LPR_HOTLIST_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_LPR_MLPI_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_LPR_MLPI_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_LPR_NEW_WANTED_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_LPR_NEW_WANTED_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_LPR_OVERTIME_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_LPR_OVERTIME_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_LPR_PERMIT_RESTRICTION_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_LPR_PERMIT_RESTRICTION_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_LPR_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_LPR_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_LPR_SHARED_PERMIT_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_LPR_SHARED_PERMIT_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_LPR_UNIT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_LPR_UNIT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_MACRO
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_MACRO", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_MAP
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_MAP", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_MONITOR
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_MONITOR", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_MONITORGROUP
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_MONITORGROUP", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_NETWORK
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_NETWORK", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_OUTPUTBEHAVIOR
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_OUTPUTBEHAVIOR", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_PARKING_RULE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_PARKING_RULE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_PARKING_ZONE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_PARKING_ZONE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_PARTITION
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_PARTITION", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_PERMIT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_PERMIT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_PERSON
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_PERSON", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_PERSONGROUP
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_PERSONGROUP", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_REPORTTEMPLATE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_REPORTTEMPLATE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ROLE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ROLE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_ROUTE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_ROUTE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_SEQUENCE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_SEQUENCE", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_SERVER
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_SERVER", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_STREAM
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_STREAM", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_SYSTEMCONFIG
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_SYSTEMCONFIG", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_TASKSCHEDULER
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_TASKSCHEDULER", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_THREATLEVEL
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_THREATLEVEL", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_TILELAYOUT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_TILELAYOUT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_TRANSFER_GROUP
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_TRANSFER_GROUP", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_UNIT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_UNIT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_USER
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_USER", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_USERGROUP
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_USERGROUP", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_NAME_VIDEOUNIT
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_NAME_VIDEOUNIT", resourceCulture);
            }
        }

        public static string STE_ENTITY_TYPE_SHAPE
        {
            get {
                return ResourceManager.GetString("STE_ENTITY_TYPE_SHAPE", resourceCulture);
            }
        }

        public static string STE_EVENT_APPLICATION_NAME_CONNECTED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_APPLICATION_NAME_CONNECTED", resourceCulture);
            }
        }

        public static string STE_EVENT_APPLICATION_NAME_LOST
        {
            get {
                return ResourceManager.GetString("STE_EVENT_APPLICATION_NAME_LOST", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_ARCHIVE_FOLDER_PATH_TOO_LONG
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_ARCHIVE_FOLDER_PATH_TOO_LONG", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_ARCHIVING_STOPPED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_ARCHIVING_STOPPED", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_BACKUPFAILED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_BACKUPFAILED", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_BACKUPSTARTED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_BACKUPSTARTED", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_BACKUPSUCCEEDED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_BACKUPSUCCEEDED", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_CAN_WRITE
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_CAN_WRITE", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_DATABASE_LOST
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_DATABASE_LOST", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_DATABASE_RECOVERED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_DATABASE_RECOVERED", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_DISK_CHANGED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_DISK_CHANGED", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_DISK_FULL
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_DISK_FULL", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_DISK_LOAD
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_DISK_LOAD", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_INVALID_CUSTOM_ENCRYPTION
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_INVALID_CUSTOM_ENCRYPTION", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_NO_WRITE
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_NO_WRITE", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_NO_WRITE_ON_SPECIFIED_DISK
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_NO_WRITE_ON_SPECIFIED_DISK", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_PROTECTIONTHRESHOLDEXCEEDED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_PROTECTIONTHRESHOLDEXCEEDED", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_VRMCONNECTIONATTEMPT
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_VRMCONNECTIONATTEMPT", resourceCulture);
            }
        }

        public static string STE_EVENT_ARCHIVER_VRMCONNECTIONFAILURE
        {
            get {
                return ResourceManager.GetString("STE_EVENT_ARCHIVER_VRMCONNECTIONFAILURE", resourceCulture);
            }
        }

        public static string STE_EVENT_BRUTEFORCE_THROTTLING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_BRUTEFORCE_THROTTLING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_ALARMSTARTRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_ALARMSTARTRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_ALARMSTOPRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_ALARMSTOPRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_ARCHIVEFILEDELETED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_ARCHIVEFILEDELETED", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_ARCHIVING_QUEUE_FULL
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_ARCHIVING_QUEUE_FULL", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_AUTOSTARTRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_AUTOSTARTRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_AUTOSTOPRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_AUTOSTOPRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_CALLSTOPRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_CALLSTOPRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_EDGERECORDING_COMMAND_TIMEOUT
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_EDGERECORDING_COMMAND_TIMEOUT", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_EDGESTORAGE_ENABLED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_EDGESTORAGE_ENABLED", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_EDGESTORAGE_FAILURE
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_EDGESTORAGE_FAILURE", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_ENCRYPTION_ERROR
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_ENCRYPTION_ERROR", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_EXTERNALSTARTRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_EXTERNALSTARTRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_EXTERNALSTOPRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_EXTERNALSTOPRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_MOTION
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_MOTION", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_MOTIONSTARTRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_MOTIONSTARTRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_MOTIONSTOPRECORDING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_MOTIONSTOPRECORDING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_MULTIPLE_SOURCE
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_MULTIPLE_SOURCE", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_NAME_LIVEBOOKMARK
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_NAME_LIVEBOOKMARK", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_NAME_MOTIONOFF
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_NAME_MOTIONOFF", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_NAME_MOTIONON
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_NAME_MOTIONON", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_NAME_PLAYBACKBOOKMARK
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_NAME_PLAYBACKBOOKMARK", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_NAME_SIGNAL_LOST
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_NAME_SIGNAL_LOST", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_NAME_SIGNAL_RECOVERED
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_NAME_SIGNAL_RECOVERED", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_NOT_ARCHIVING
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_NOT_ARCHIVING", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_RECORDING_OFF
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_RECORDING_OFF", resourceCulture);
            }
        }

        public static string STE_EVENT_CAMERA_RECORDING_ON
        {
            get {
                return ResourceManager.GetString("STE_EVENT_CAMERA_RECORDING_ON", resourceCulture);
            }
        }
    }
}
