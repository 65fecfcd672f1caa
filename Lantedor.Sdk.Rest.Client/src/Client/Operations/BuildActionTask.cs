using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Operations
{
    /// <summary>
    /// Build action task
    /// <available> 24.3 &lt; </available>
    /// </summary>
    public class BuildActionTask : IDisposable
    {
        /// <summary>
        /// Reverse event lookup dictionary: InternalId -> SubType -> Name
        /// </summary>
        static Dictionary<int, Dictionary<int, string>> _reverseLookupEvent;

        /// <summary>
        /// Reverse action lookup dictionary: InternalId -> Name
        /// </summary>
        static Dictionary<int, string> _reverseLookupAction;

        /// <summary>
        /// Runs once, before the first static or instance use of this class. It builds the reverse
        /// lookups that TryResolveEvent and TryResolveAction read, so the resolvers never see a
        /// half-built map.
        /// </summary>
        static BuildActionTask()
        {
            _reverseLookupEvent = new Dictionary<int, Dictionary<int, string>>();
            _reverseLookupAction = new Dictionary<int, string>();

            // Each entry maps an event name to an (internal id, sub-type) pair. The inverted map
            // is keyed first by id and then by sub-type, so resolving takes two lookups.
            foreach (var item in EventTypes.InternalIdDict)
            {
                // Names whose internal id is -1 are left out, so no id and sub-type pair can
                // resolve to them.
                if (item.Value.Item1 == -1)
                {
                    continue;
                }
                
                Dictionary<int,string> subEvents;
                // The inner dictionary for an id is created the first time that id is seen. Names
                // that share an id but differ in sub-type end up in the same inner dictionary.
                if (!_reverseLookupEvent.TryGetValue(item.Value.Item1, out subEvents))
                {
                    subEvents = new Dictionary<int, string>();
                    _reverseLookupEvent.Add(item.Value.Item1, subEvents);
                }

                // When several names map to the same (id, sub-type) pair, the first one enumerated
                // is kept. Later ones are skipped instead of letting Add throw, which would fail
                // the type initializer and make the whole class unusable.
                if (!subEvents.ContainsKey(item.Value.Item2))
                {
                    subEvents.Add(item.Value.Item2, item.Key);
                }
            }

            // Each entry maps an action name to its internal id. This reverses it into id -> name.
            foreach (var item in ActionType.InternalIdDict)
            {
                // Names whose internal id is 0 are left out, so TryResolveAction(0) always returns
                // an empty string.
                if (item.Value == 0)
                {
                    continue;
                }

                string actionName;
                // As with events, the first name seen for an id wins, and duplicates never reach
                // Add.
                if (!_reverseLookupAction.TryGetValue(item.Value, out actionName))
                {
                    _reverseLookupAction.Add(item.Value, item.Key);
                }
            }
        }

        ISecurityCenterClient _client = null;
        ISystemConfigurationManager _sysMgr = null;

        /// <summary>
        /// Creates an action task for building/sending actions
        /// </summary>
        /// <param name="client"></param>
        public BuildActionTask(ISecurityCenterClient client)
        {
            _client = client;
            // This blocks the calling thread until the manager is retrieved.
            // GetAwaiter().GetResult() rethrows the original exception rather than an
            // AggregateException, so a failed lookup surfaces directly from the constructor. Every
            // builder that sends goes through this manager.
            _sysMgr = client.GetAsync<SystemConfigurationManager>().GetAwaiter().GetResult();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Only the client reference is released here. The manager obtained in the constructor
            // stays referenced by this instance.
            if (_client != null)
            {
                _client = null;
            }
        }

        /// <summary>
        /// Attempts to resolve an Event internal ids tuple to its name.
        /// </summary>
        /// <param name="eventType">The event ID.</param>
        /// <param name="subType">The sub-type ID.</param>
        /// <returns>Name of the event if found; empty string otherwise.</returns>
        public static string TryResolveEvent(int eventType, int subType)
        {
            // Both the event id and the sub-type must match. For example, if id 5 was only
            // registered with sub-type 0, then (5, 0) resolves and (5, 1) returns an empty string.
            Dictionary<int, string> subEvents;
            if (_reverseLookupEvent.TryGetValue(eventType, out subEvents))
            {
                string eventName;
                if (subEvents.TryGetValue(subType, out eventName))
                {
                    return eventName;
                }
            }
            // An unknown pair gives an empty string, never null, so callers can test with
            // string.IsNullOrEmpty or concatenate directly.
            return string.Empty;
        }

        /// <summary>
        /// Attempts to resolve an Action internal id to its name.
        /// </summary>
        /// <param name="action">The action ID.</param>
        /// <returns>Name of the action if found; empty string otherwise.</returns>
        public static string TryResolveAction(int action)
        {
            string actionName;
            // An id that is unknown or was filtered out (0) returns an empty string, never null.
            if (_reverseLookupAction.TryGetValue(action, out actionName))
            {
                return actionName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Build a raw action with custom payload
        /// </summary>
        /// <param name="actionType"></param>
        /// <param name="payload"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildRawActionAsync(string actionType, string payload, bool send)
        {
            // Every builder follows the same shape. It creates a fresh action, sets the type name,
            // then fills in Destination and/or named fields. When send is true it awaits
            // SendActionAsync, and either way it returns the action. A caller can pass send false
            // to inspect the action or change it before sending.
            var action = new SystemConfigurationManager.SendActionBase();
            // The type string is used verbatim with no check against ActionType, so an unknown
            // name is only caught by the server.
            action.ActionType = actionType; // no enumeration for raw action

            // The payload is stored under the single field "RawPayload" and is not parsed or
            // validated here.
            action.SetField("RawPayload", payload);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SendMessage action
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="message"></param>
        /// <param name="timeoutDuration"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSendMessageActionAsync(Guid destination, string message, int? timeoutDuration, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SendMessage;
            // The message target goes in Destination, not in a named field.
            action.Destination = destination;
            action.SetField("Message", message);
            // The nullable timeout is passed through as is, so a null value reaches SetField
            // unchanged.
            action.SetField("timeoutDuration", timeoutDuration);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build EmergencyDoorReset action
        /// </summary>
        /// <param name="door">Door id</param>
        /// <param name="unit">Unit id</param>
        /// <param name="send">Whether to send action.</param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildEmergencyDoorReset(System.Guid door, System.Guid unit, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.EmergencyDoorReset;
            // The door and unit are sent as named fields rather than through Destination. The
            // emergency door builders below use the same layout.
            action.SetField("door", door);
            action.SetField("unit", unit);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build EmergencyDoorKeepAlive action
        /// </summary>
        /// <param name="door">Door id</param>
        /// <param name="unit">Unit id</param>
        /// <param name="send">Whether to send action.</param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildEmergencyDoorKeepAlive(Guid door, Guid unit, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.EmergencyDoorKeepAlive;
            action.SetField("door", door);
            action.SetField("unit", unit);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build DoorStartTest action
        /// </summary>
        /// <param name="door"></param>
        /// <param name="unit"></param>
        /// <param name="mode"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildDoorStartTest(Guid door, Guid unit, int mode, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.DoorStartTest;
            action.SetField("door", door);
            action.SetField("unit", unit);
            // The mode value is passed through unchecked, so any int reaches the server.
            action.SetField("mode", mode);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Acknowledge an intrusion alarm
        /// </summary>
        /// <param name="intrusionArea"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildAckIntrusionAlarm(Guid intrusionArea, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.AckIntrusionAlarm;
            // Single-target builders like this one put the target entity in Destination and add no
            // fields.
            action.Destination = intrusionArea;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Abort macro
        /// </summary>
        /// <param name="macroId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildAbortMacro(Guid macroId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.AbortMacro;
            action.Destination = macroId;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Clear all monitors' tasks
        /// </summary>
        /// <param name="monitorList"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildClearTasks(List<Guid> monitorList, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ClearTasks;
            // The list goes through SetFieldArray, not SetField. Every List<Guid> parameter in
            // this class is handled the same way.
            action.SetFieldArray("monitorList", monitorList);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Clear analog monitor tile content
        /// </summary>
        /// <param name="monitorId"></param>
        /// <param name="tileId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildClearTileContent(int monitorId, int tileId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SetTileContent;
            // Monitor and tile are int indexes, not Guids, and the action type is SetTileContent.
            action.SetField("monitorId", monitorId);
            action.SetField("tileId", tileId);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Custom acknowledge an alarm
        /// </summary>
        /// <param name="alarm"></param>
        /// <param name="ackReason"></param>
        /// <param name="alarmInstanceId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildCustomAcknowledgeAlarm(Guid alarm, int ackReason, int alarmInstanceId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.CustomAcknowledgeAlarm;
            // The alarm Guid, reason code and int instance id are all sent as separate named
            // fields, with no Destination.
            action.SetField("alarm", alarm);
            action.SetField("ackReason", ackReason);
            action.SetField("alarmInstanceId", alarmInstanceId);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build custom action
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="customActionType"></param>
        /// <param name="payload"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildCustomAction(List<System.Guid> recipients, string name, string description, Guid customActionType, string payload, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.Custom;
            // The recipients list and the custom action type Guid are what route this action.
            // Name, description and payload are passed through as given.
            action.SetFieldArray("recipients", recipients);
            action.SetField("name", name);
            action.SetField("description", description);
            action.SetField("customActionType", customActionType);
            action.SetField("payload", payload);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Arms a zone
        /// </summary>
        /// <param name="zone"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildArmZone(Guid zone, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ArmZone;
            action.Destination = zone;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Disarm an intrusion area
        /// </summary>
        /// <param name="intrusionArea"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildDisarmIntrusionArea(Guid intrusionArea, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.DisarmIntrusionArea;
            action.Destination = intrusionArea;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Manual monitoring of a camera's video
        /// </summary>
        /// <param name="recipients">A list of monitors to receive the action.</param>
        /// <param name="entities">A list of entities to display.</param>
        /// <param name="forceDisplay">True/False forces the selected monitors to be automatically displayed, even if they are already displayed full screen, or if there are tiles that are locked.</param>
        /// <param name="annotationMessage">The annotation that displays in the tile when the entity is displayed.</param>
        /// <param name="enableAudio">True/False enables the audio of the entity when the entity is displayed.</param>
        /// <param name="send">Whether or not to send action</param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildDisplayEntity(List<Guid> recipients, List<Guid> entities, string forceDisplay, string annotationMessage, string enableAudio, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.DisplayEntity;
            action.SetFieldArray("recipients", recipients);
            action.SetFieldArray("entities", entities);
            // The force-display and audio flags are strings here, not bools, so the text is sent
            // exactly as the caller provides it.
            action.SetField("forceDisplay", forceDisplay);
            action.SetField("annotationMessage", annotationMessage);
            action.SetField("enableAudio", enableAudio);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Edit an alarm's context information.
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="context"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildEditAlarmContext(int instanceId, string context, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.EditAlarmContext;
            // The alarm instance is an int id sent as a field. There is no Destination for this
            // action.
            action.SetField("instanceId", instanceId);
            action.SetField("context", context);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Edit alarm context of external alarm
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="context"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildExternalSystemEditAlarmContext(int instanceId, string context, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ExternalSystemEditAlarmContext;
            action.SetField("instanceId", instanceId);
            action.SetField("context", context);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SetTileContent action.
        /// </summary>
        /// <param name="xmlContent"></param>
        /// <param name="monitorId"></param>
        /// <param name="tileId"></param>
        /// <param name="forceDisplay"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSetTileContent(string xmlContent, int monitorId, int tileId, string forceDisplay, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SetTileContent;
            // The XML content is passed as a plain string and is not checked for being well-formed
            // here.
            action.SetField("xmlContent", xmlContent);
            action.SetField("monitorId", monitorId);
            action.SetField("tileId", tileId);
            // The force-display flag is a string, as in BuildDisplayEntity.
            action.SetField("forceDisplay", forceDisplay);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build ShuntDevice action
        /// </summary>
        /// <param name="recipient"></param>
        /// <param name="shunt"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildShuntDevice(Guid recipient, bool shunt, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ShuntDevice;
            action.Destination = recipient;
            // The shunt state travels as a bool field beside the Destination device.
            action.SetField("shunt", shunt);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Send an email containing the desired report.
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="guidReport"></param>
        /// <param name="format"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSendEmailReport(
            List<Guid> recipients, Guid guidReport, string format, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SendEmailReport;
            action.SetFieldArray("recipients", recipients);
            // The field name "ReportId" uses a different casing from the other fields in this
            // method. Field names are sent exactly as written.
            action.SetField("ReportId", guidReport);
            action.SetField("format", format);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Send an email with desired snapshot from a camera.
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="guidCamera"></param>
        /// <param name="format"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSendEmailSnapshotReport(
            List<Guid> recipients, Guid guidCamera, string format, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SendEmailSnapshotReport;
            action.SetFieldArray("recipients", recipients);
            // The camera goes under the field name "CameraId", and the recipients go in an array
            // field.
            action.SetField("CameraId", guidCamera);
            action.SetField("format", format);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Run Macro
        /// </summary>
        /// <param name="macroId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildRunMacro(Guid macroId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.RunMacro;
            action.Destination = macroId;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Download desired report from the server.
        /// </summary>
        /// <param name="guidReport"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildExportReport(Guid guidReport, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ExportReport;
            action.Destination = guidReport;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Grant anti-passback exemption for a card holder
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildAntiPassbackExemption(Guid entity, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.AntiPassbackExemption;
            action.Destination = entity;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build a Dynamic Password action.
        /// </summary>
        /// <param name="unitGuids"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildGenerateAndChangePassword(List<Guid> unitGuids, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.GenerateAndChangePassword;
            // Unit Guids go under the field "Units". BuildGetPasswordAttempts and
            // BuildRecoverPassword use the same field name.
            action.SetFieldArray("Units", unitGuids);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build UnitAssistantMessage Action
        /// </summary>
        /// <param name="recipient"></param>
        /// <param name="messageType"></param>
        /// <param name="payload"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildUnitAssistantMessage(Guid recipient, int messageType, string payload, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.UnitAssistantMessage;
            action.Destination = recipient;
            // The message type is an int code and the payload is a string, both passed through
            // unchanged.
            action.SetField("messageType", messageType);
            action.SetField("payload", payload);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build GetPasswordAttempts Action
        /// </summary>
        /// <param name="unitGuids"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildGetPasswordAttempts(List<Guid> unitGuids, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.GetPasswordAttempts;
            action.SetFieldArray("Units", unitGuids);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build RecoverPassword action
        /// </summary>
        /// <param name="unitGuids"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildRecoverPassword(List<Guid> unitGuids, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.RecoverPassword;
            action.SetFieldArray("Units", unitGuids);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build GetTileContent action.
        /// </summary>
        /// <param name="monitorId"></param>
        /// <param name="tileId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildGetTileContent(int monitorId, int tileId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.GetTileContent;
            // Like BuildClearTileContent, this uses int monitor and tile indexes.
            action.SetField("monitorId", monitorId);
            action.SetField("tileId", tileId);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build Open action
        /// </summary>
        /// <param name="door"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildOpen(Guid door, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.Open;
            action.Destination = door;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build UnlockPerimeterDoorsOfArea action
        /// </summary>
        /// <param name="area"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildUnlockPerimeterDoorsOfArea(Guid area, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.UnlockPerimeterDoorsOfArea;
            action.Destination = area;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build OverrideLockingSchedule action
        /// </summary>
        /// <param name="door"></param>
        /// <param name="isUnlocking"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildOverrideLockingSchedule(Guid door, bool isUnlocking, DateTime startTime, DateTime endTime, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.OverrideLockingSchedule;
            action.Destination = door;
            action.SetField("isUnlocking", isUnlocking);
            // Start and end times are passed as DateTime values with no conversion to UTC and no
            // check that the start is before the end.
            action.SetField("startTime", startTime);
            action.SetField("endTime", endTime);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build PlaySound action.
        /// </summary>
        /// <param name="recipientId"></param>
        /// <param name="soundFileId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildPlaySound(Guid recipientId, Guid soundFileId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.PlaySound;
            action.Destination = recipientId;
            // The sound file is a field, while the recipient goes in Destination.
            action.SetField("soundFileId", soundFileId);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build PostponeIntrusionAreaArming action
        /// </summary>
        /// <param name="intrusionArea"></param>
        /// <param name="postponeDelay"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildPostponeIntrusionAreaArming(Guid intrusionArea, TimeSpan postponeDelay, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.PostponeIntrusionAreaArming;
            action.Destination = intrusionArea;
            // The delay is passed as a TimeSpan value. How it is written on the wire depends on
            // SetField and the serializer.
            action.SetField("postponeDelay", postponeDelay);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build ProtectLprEvent action.
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="recipient"></param>
        /// <param name="eventTimestampUtc"></param>
        /// <param name="isHit"></param>
        /// <param name="protectionExpiration"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildProtectLprEvent(Guid eventId, Guid recipient, DateTime eventTimestampUtc, bool isHit, DateTime protectionExpiration, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ProtectLprEvent;
            action.Destination = recipient;
            action.SetField("eventId", eventId);
            // The timestamp is used as given. The "Utc" in its field name is not enforced, because
            // DateTimeKind is not checked.
            action.SetField("eventTimestampUtc", eventTimestampUtc);
            action.SetField("isHit", isHit);
            // The expiration is passed without any kind conversion or check that it is in the
            // future.
            action.SetField("protectionExpiration", protectionExpiration);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build PeopleCountReset action.
        /// </summary>
        /// <param name="area"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildPeopleCountReset(Guid area, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.PeopleCountReset;
            action.Destination = area;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build ModifyPeopleCount action.
        /// </summary>
        /// <param name="area"></param>
        /// <param name="cardholder"></param>
        /// <param name="inAccess"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildModifyPeopleCount(Guid area, Guid cardholder, string inAccess, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ModifyPeopleCount;
            action.Destination = area;
            action.SetField("cardholder", cardholder);
            // The in-access flag is a string, not a bool.
            action.SetField("inAccess", inAccess);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// ResetParkingZoneInventory
        /// </summary>
        /// <param name="parkingZoneId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildResetParkingZoneInventory(Guid parkingZoneId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ResetParkingZoneInventory;
            action.Destination = parkingZoneId;
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SendEmail action.
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="message"></param>
        /// <param name="supportFields"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSendEmail(List<Guid> recipients, string message, bool supportFields, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SendEmail;
            action.SetFieldArray("recipients", recipients);
            action.SetField("message", message);
            // supportFields is sent as a bool beside the message text.
            action.SetField("supportFields", supportFields);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build Set Access Permission level action
        /// </summary>
        /// <param name="accessPointGroup"></param>
        /// <param name="level"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSetAccessPermissionLevel(Guid accessPointGroup, int level, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SetAccessPermissionLevel;
            action.Destination = accessPointGroup;
            // The level is an int sent as is, with no range check here.
            action.SetField("level", level);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SetDoorMaintenanceMode action.
        /// </summary>
        /// <param name="door"></param>
        /// <param name="maintenanceEnabled"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSetDoorMaintenanceMode(Guid door, bool maintenanceEnabled, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SetDoorMaintenanceMode;
            action.Destination = door;
            // true and false are both sent explicitly, so this one builder both enables and
            // disables maintenance mode.
            action.SetField("maintenanceEnabled", maintenanceEnabled);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Sets the specified parking zone's occupancy.
        /// </summary>
        /// <param name="parkingZoneId"></param>
        /// <param name="occupancy"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSetParkingZoneOccupancy(Guid parkingZoneId, uint occupancy, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SetParkingZoneOccupancy;
            action.Destination = parkingZoneId;
            // Occupancy is unsigned, so a negative count cannot be passed in.
            action.SetField("occupancy", occupancy);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SetThreatLevel action.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="recursive"></param>
        /// <param name="threatLevel"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSetThreatLevel(Guid target, bool recursive, Guid threatLevel, bool send)

        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SetThreatLevel;
            // The target is a named field, not Destination. recursive decides whether the threat
            // level also applies below the target.
            action.SetField("target", target);
            action.SetField("recursive", recursive);
            action.SetField("threatLevel", threatLevel);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SetUserLevel action
        /// </summary>
        /// <param name="level"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSetUserLevel(int level, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SetUserLevel;
            // This action carries only a level and has no Destination.
            action.SetField("level", level);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build ShowOriginalStreamsForAllTiles action.
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildShowOriginalStreamsForAllTiles(List<Guid> recipients, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ShowOriginalStreamsForAllTiles;
            action.SetFieldArray("recipients", recipients);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build ShowProtectedStreamsForAllTiles action.
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildShowProtectedStreamsForAllTiles(List<Guid> recipients, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ShowProtectedStreamsForAllTiles;
            action.SetFieldArray("recipients", recipients);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SilenceBuzzer action
        /// </summary>
        /// <param name="door"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSilenceBuzzer(Guid door, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SilenceBuzzer;
            action.Destination = door;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SoundBuzzer action
        /// </summary>
        /// <param name="door"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSoundBuzzer(Guid door, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SoundBuzzer;
            // The door goes in a "door" field here, while BuildSilenceBuzzer puts it in
            // Destination.
            action.SetField("door", door);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build StartRecording action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildStartRecording(Guid camera, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.StartRecording;
            action.Destination = camera;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build StopRecording action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildStopRecording(Guid camera, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.StopRecording;
            action.Destination = camera;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build TriggerIntrusionAlarm action
        /// </summary>
        /// <param name="intrusionArea"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildTriggerIntrusionAlarm(Guid intrusionArea, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.TriggerIntrusionAlarm;
            action.Destination = intrusionArea;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build TriggerOutput action
        /// </summary>
        /// <param name="output"></param>
        /// <param name="outputBehavior"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildTriggerOutput(Guid output, Guid outputBehavior, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.TriggerOutput;
            action.Destination = output;
            // The output behavior is a Guid field, and the output itself is the Destination.
            action.SetField("outputBehavior", outputBehavior);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build LprUnitTriggerRead action
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildLprUnitTriggerRead(Guid deviceId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.LprUnitTriggerRead;
            action.Destination = deviceId;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }


        /// <summary>
        /// Build TriggerPastReadMatching action
        /// </summary>
        /// <param name="lpmRoleId"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildTriggerPastReadMatching(Guid lpmRoleId, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.TriggerPastReadMatching;
            action.Destination = lpmRoleId;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// ExternalSystemTriggerSynchronization
        /// </summary>
        /// <param name="synchronizeImages"></param>
        /// <param name="roleGuid"></param>
        /// <param name="masterApplication"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildExternalSystemTriggerSynchronization(string synchronizeImages, Guid roleGuid, Guid masterApplication, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ExternalSystemTriggerSynchronization;
            // synchronizeImages is a string, and the role goes in Destination.
            action.SetField("synchronizeImages", synchronizeImages);
            action.Destination = roleGuid;
            action.SetField("masterApplication", masterApplication);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build UnprotectLprEvent action.
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="recipient"></param>
        /// <param name="readTimestampUtc"></param>
        /// <param name="isHit"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildUnprotectLprEvent(Guid eventId, Guid recipient, DateTime readTimestampUtc, bool isHit, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.UnprotectLprEvent;
            action.SetField("eventId", eventId);
            // The recipient is a named field here, not Destination as in BuildProtectLprEvent.
            action.SetField("recipient", recipient);
            action.SetField("readTimestampUtc", readTimestampUtc);
            action.SetField("isHit", isHit);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build EnforceParkingZoneViolation action
        /// </summary>
        /// <param name="recipient"></param>
        /// <param name="sessionIds"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildEnforceParkingZoneViolation(Guid recipient, List<Guid> sessionIds, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.EnforceParkingZoneViolation;
            // The recipient is a field and the session ids are an array field.
            action.SetField("recipient", recipient);
            action.SetFieldArray("sessionIds", sessionIds);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build BypassInput action
        /// </summary>
        /// <param name="input"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildBypassInput(Guid input, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.BypassInput;
            action.Destination = input;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build FederatedCommunicationsAction action
        /// </summary>
        /// <param name="proxyAppGuid"></param>
        /// <param name="proxyUserGuid"></param>
        /// <param name="contact"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildFederatedCommunicationsAction(Guid proxyAppGuid, Guid proxyUserGuid, Guid contact, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.FederatedCommunicationsAction;
            // All three ids are named fields, and Destination stays unset.
            action.SetField("proxyAppGuid", proxyAppGuid);
            action.SetField("proxyUserGuid", proxyUserGuid);
            action.SetField("contact", contact);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build SilenceIntrusionAlarm action
        /// </summary>
        /// <param name="intrusionArea"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildSilenceIntrusionAlarm(Guid intrusionArea, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.SilenceIntrusionAlarm;
            action.Destination = intrusionArea;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build UnbypassInput action
        /// </summary>
        /// <param name="input"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildUnbypassInput(Guid input, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.UnbypassInput;
            action.Destination = input;

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build IdentityManualConfirmation action
        /// </summary>
        /// <param name="door"></param>
        /// <param name="unit"></param>
        /// <param name="accepted"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildIdentityManualConfirmation(Guid door, Guid unit, string accepted, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.IdentityManualConfirmation;
            action.SetField("door", door);
            action.SetField("unit", unit);
            // The acceptance value is a string, sent exactly as given.
            action.SetField("accepted", accepted);

            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build EmergencyDoorUnlockPostpone action
        /// </summary>
        /// <param name="door"></param>
        /// <param name="unit"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildEmergencyDoorUnlockPostpone(Guid door, Guid unit, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.EmergencyDoorUnlockPostpone;
            action.SetField("door", door);
            action.SetField("unit", unit);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build EmergencyDoorGrantRex action
        /// </summary>
        /// <param name="door"></param>
        /// <param name="unit"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildEmergencyDoorGrantRex(Guid door, Guid unit, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.EmergencyDoorGrantRex;
            action.SetField("door", door);
            action.SetField("unit", unit);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build AddBookmark action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="message"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildAddBookmark(Guid camera, string message, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.AddBookmark;
            action.Destination = camera;
            action.SetField("message", message);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build DeleteBookmark action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="message"></param>
        /// <param name="timestamp"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildDeleteBookmark(Guid camera, string message, DateTime timestamp, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.DeleteBookmark;
            action.Destination = camera;
            action.SetField("message", message);
            // The bookmark timestamp is sent together with the message and camera.
            action.SetField("timestamp", timestamp);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build EditBookmark action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="message"></param>
        /// <param name="timestamp"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildEditBookmark(Guid camera, string message, DateTime timestamp, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.EditBookmark;
            action.Destination = camera;
            action.SetField("message", message);
            // The timestamp is passed as given, with no DateTimeKind conversion.
            action.SetField("timestamp", timestamp);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build AddPlateToHotList action
        /// </summary>
        /// <param name="hotlist"></param>
        /// <param name="role"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public Task<ISendActionBase> BuildAddPlateToHotList(Guid hotlist, Guid role, bool send)
        {
            // This is not async: it returns BuildCustomAction's task directly, so any exception
            // surfaces from that task. Both the hotlist and the role become recipients, the
            // payload is the hotlist id in Guid.ToString() "D" form, and the description is empty.
            // The fixed Guid selects the custom action type.
            return BuildCustomAction(new List<Guid> { hotlist, role }, "Add plate information to hotlist", "", new Guid("{9DDFFD43-B219-4B80-B25C-5F11C68C5E1E}"), hotlist.ToString(), send);
        }

        /// <summary>
        /// Build DisarmZone action
        /// </summary>
        /// <param name="zone"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildDisarmZone(Guid zone, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.DisarmZone;
            action.Destination = zone;
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build DisplayOnAnalogMonitor action
        /// </summary>
        /// <param name="monitor"></param>
        /// <param name="entity"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildDisplayOnAnalogMonitor(Guid monitor, Guid entity, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.DisplayOnAnalogMonitor;
            action.Destination = monitor;
            // The entity to show is a field, and the monitor is the Destination.
            action.SetField("entity", entity);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build GoHome action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildGoHomeZone(Guid camera, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.GoHome;
            action.Destination = camera;
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build GotoPreset action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="preset"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildGotoPreset(Guid camera, int preset, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.GotoPreset;
            action.Destination = camera;
            // The preset number is an int field that is not range-checked.
            action.SetField("preset", preset);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build BoostQualityOnMotion action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildBoostQualityOnMotion(Guid camera, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.BoostQualityOnMotion;
            action.Destination = camera;
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build BoostQualityManual action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildBoostQualityManual(Guid camera, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.BoostQualityManual;
            action.Destination = camera;
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build UnitReset
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildUnitReset(Guid unit, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.UnitReset;
            action.Destination = unit;
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build BoostQualityAsScheduled action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildBoostQualityAsScheduled(Guid camera, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.BoostQualityAsScheduled;
            action.Destination = camera;
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build RunPattern action
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="pattern"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildRunPattern(Guid camera, int pattern, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.RunPattern;
            action.Destination = camera;
            // The pattern number is an int field that is not range-checked.
            action.SetField("pattern", pattern);
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// Build ExecuteActionPlan action
        /// </summary>
        /// <param name="actionPlan"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public async Task<ISendActionBase> BuildExecuteActionPlan(Guid actionPlan, bool send)
        {
            var action = new SystemConfigurationManager.SendActionBase();
            action.ActionType = ActionType.ExecuteActionPlan;
            // The action plan Guid is the only data, and it goes in Destination.
            action.Destination = actionPlan;
            if (send)
            {
                await SendActionAsync(action);
            }
            return action;
        }

        /// <summary>
        /// This is shared by every builder when send is true. Any status other than 200 OK throws,
        /// including other success codes such as 201 or 204, and the status code is carried in the
        /// exception message.
        /// </summary>
        async Task<IRestResponse> SendActionAsync(SystemConfigurationManager.SendActionBase action)
        {
            // The action is posted through the system configuration manager taken in the
            // constructor, not directly through the client.
            var response = await _sysMgr.SendActionAsync(action);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                // When this throws, the calling builder never returns its action object, so the
                // caller cannot get hold of an action that failed to send.
                throw new Exception($"StatusCode {response.StatusCode}");
            }
            return response;
        }
    }
}
