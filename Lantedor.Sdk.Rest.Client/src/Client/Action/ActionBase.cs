/*
 * Gives typed, read-only views over action data received as JSON objects. Each constructor hands
 * its JObject to LoadFields on the inherited FieldObject, and each property reads one named field
 * back through GetField, either typed or as a string. RegisterActions ties six action-type strings
 * to the subclasses defined here through the client's RegisterActionType. SourceEvent stands apart
 * as a plain settable property rather than a field lookup.
 */
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Action
{
    public class ActionBase : FieldObject
    {
        public List<Guid> Recipients
        {
            get { return GetField<List<Guid>>("Recipients"); }
        }

        public List<Guid> DestinationApplications
        {
            get { return GetField<List<Guid>>("DestinationApplications"); }
        }

        public string ActionType
        {
            // ActionType uses the untyped GetField overload, which the string return type shows
            // yields a string; the same overload serves the other plain string fields below.
            get { return GetField("ActionType"); }
        }

        public DateTime Timestamp
        {
            get { return GetField<DateTime>("Timestamp"); }
        }

        public Guid SourceApplication
        {
            get { return GetField<Guid>("SourceApplication"); }
        }

        /// <summary>
        /// In some cases, the event is not directly fetchable, such as in case where pending alarm forwarding is taking place
        /// In these cases, the client needs to set the SourceEvent themselves
        /// </summary>
        public Event.EventBase SourceEvent
        {
            // Auto-property with a public setter, unlike the GetField-backed members, so its value
            // is whatever the caller last assigned.
            get;
            set;
        }

        public ActionBase(JObject data)
        {
            // All field data is loaded once here; every subclass constructor only chains to this
            // one.
            LoadFields(data);
        }

        /// <summary>
        /// Registers one type per action-type string; a new ActionBase subclass is only registered
        /// if a matching line is added here.
        /// </summary>
        public static void RegisterActions(ISecurityCenterClient client)
        {
            client.RegisterActionType("SendMessage", typeof(SendMessageAction));
            client.RegisterActionType("DisplayEntity", typeof(DisplayEntityAction));
            client.RegisterActionType("PlaySound", typeof(PlaySoundAction));
            client.RegisterActionType("ForwardAlarm", typeof(ForwardAlarmAction));
            client.RegisterActionType("Custom", typeof(CustomAction));
            // Custom maps to CustomAction, whose Payload is exposed as a plain string without
            // further parsing.
            client.RegisterActionType("ExecuteActionPlan",typeof(ExecuteActionPlanAction));
        }
    }

    public class CustomAction : ActionBase
    {
        public Guid CustomActionType
        {
            get { return GetField<Guid>("CustomActionType"); }
        }

        public string Name
        {
            get { return GetField<string>("Name"); }
        }

        public string Description
        {
            get { return GetField<string>("Description"); }
        }

        public string Payload
        {
            get { return GetField<string>("Payload"); }
        }

        public CustomAction(JObject data) : base(data) { }

    }

    public class DisplayEntityAction : ActionBase
    {
        /// <summary>
        /// The list of entities to display (Cameras)
        /// </summary>
        public List<Guid> Entities
        {
            get { return GetField<List<Guid>>("Entities"); }
        }

        /// <summary>
        /// Time to display in the case of a playback trigger
        /// </summary>
        public DateTime? PlaybackTime
        {
            // Declared as DateTime? unlike Timestamp, so this property can yield null.
            get { return GetField<DateTime?>("PlaybackTime"); }
        }

        public bool ForceDisplay
        {
            get { return GetField<bool>("ForceDisplay"); }
        }

        public string AnnotationMessage
        {
            get { return GetField("AnnotationMessage"); }
        }

        public DisplayEntityAction(JObject data) : base(data) { } 
    }

    public class ExecuteActionPlanAction : ActionBase
    {
        /// <summary>
        /// Adds no fields of its own; only the ActionBase members are available.
        /// </summary>
        public ExecuteActionPlanAction(JObject data) : base(data) { } 
    }


    public class ForwardAlarmAction : ActionBase
    {
        public DateTime TriggeredTime
        {
            get { return GetField<DateTime>("TriggeredTime"); }
        }

        public Guid TriggerEntity
        {
            get { return GetField<Guid>("TriggerEntity"); }
        }

        public int InstanceID
        {
            get { return GetField<int>("InstanceID"); }
        }

        public string TriggerEvent
        {
            get { return GetField("TriggerEvent"); }
        }

        public Guid AlarmId
        {
            get { return GetField<Guid>("AlarmId"); }
        }

        public ForwardAlarmAction(JObject data) : base(data) { } 
    }

    public class PlaySoundAction : ActionBase
    {
        public Guid Sound
        {
            get { return GetField<Guid>("Sound"); }
        }

        public PlaySoundAction(JObject data) : base(data) { } 
    }

    public class SendMessageAction : ActionBase
    {
        public string Message
        {
            get { return GetField("Message"); }
        }

        public int TimeoutDuration
        {
            // TimeoutDuration and HasTimeout are read as separate fields; nothing here ties one to
            // the other, so a duration can be present while HasTimeout is false.
            get { return GetField<int>("TimeoutDuration"); }
        }

        public bool HasTimeout
        {
            get { return GetField<bool>("HasTimeout"); }
        }

        public SendMessageAction(JObject data) : base(data) { }
    }
}
