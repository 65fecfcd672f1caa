/*
 * Base alarm event carrying the alarm's priority, condition state, trigger source and a nested
 * DynamicContentInfo object, all stored as named JSON fields. Each getter and setter goes through
 * GetField/SetField, or their object and array variants, keyed by the same string as the
 * property's Field attribute, so the two must stay identical. InitializeAllFields first seeds the
 * RoutableEvent fields, then builds a default DynamicContentInfo and writes zero, empty-string and
 * Guid.Empty defaults for the rest. The alarm subclasses call it before seeding their own fields.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    public class AlarmEvent : RoutableEvent, IAlarmEvent
    {
        /// <summary>
        /// Read back as the concrete DynamicContentInfo type and handed out through its interface;
        /// the setter writes the given object under the DynamicContent key.
        /// </summary>
        [Field("DynamicContent")]
        public IDynamicContentInfo DynamicContent { get { return this.GetFieldObject<DynamicContentInfo, IDynamicContentInfo>(@"DynamicContent"); } set { this.SetFieldObject(value, @"DynamicContent"); } }

        [Field("InstanceId")]
        public int InstanceId { get { return this.GetField<int>(@"InstanceId"); } set { SetField(value, @"InstanceId"); } }

        /// <summary>
        /// Separate from DynamicContentInfo.Priority, which is a byte inside the nested object;
        /// both start at 0.
        /// </summary>
        [Field("Priority")]
        public int Priority { get { return this.GetField<int>(@"Priority"); } set { SetField(value, @"Priority"); } }

        [Field("PropagationLevel")]
        public int PropagationLevel { get { return this.GetField<int>(@"PropagationLevel"); } set { SetField(value, @"PropagationLevel"); } }

        [Field("SourceConditionState")]
        public int SourceConditionState { get { return this.GetField<int>(@"SourceConditionState"); } set { SetField(value, @"SourceConditionState"); } }

        [Field("SourceConditionType")]
        public String SourceConditionType { get { return GetField(@"SourceConditionType"); } set { SetField(value, @"SourceConditionType"); } }

        [Field("TriggerEntity")]
        public Guid TriggerEntity { get { return this.GetField<Guid>(@"TriggerEntity"); } set { SetField(value, @"TriggerEntity"); } }

        [Field("TriggerEntityDesc")]
        public String TriggerEntityDesc { get { return GetField(@"TriggerEntityDesc"); } set { SetField(value, @"TriggerEntityDesc"); } }

        [Field("TriggerEntityType")]
        public String TriggerEntityType { get { return GetField(@"TriggerEntityType"); } set { SetField(value, @"TriggerEntityType"); } }

        [Field("TriggerEvent")]
        public String TriggerEvent { get { return GetField(@"TriggerEvent"); } set { SetField(value, @"TriggerEvent"); } }

        public AlarmEvent() { }

        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            // The nested object gets its own defaults, empty Guid and string lists and a blank
            // context, before it is attached, so a fresh event's DynamicContent already holds
            // empty lists rather than unset fields.
            var DynamicContent = new DynamicContentInfo();
            DynamicContent.InitializeAllFields();
            this.SetFieldObject(@"DynamicContent", DynamicContent);
            // Each cast turns the default into a Newtonsoft JToken: 0 for numeric fields, an empty
            // string for text and Guid.Empty for entity ids.
            SetField(@"InstanceId", (JToken)0);
            SetField(@"Priority", (JToken)0);
            SetField(@"PropagationLevel", (JToken)0);
            SetField(@"SourceConditionState", (JToken)0);
            SetField(@"SourceConditionType", (JToken)"");
            SetField(@"TriggerEntity", (JToken)Guid.Empty);
            SetField(@"TriggerEntityDesc", (JToken)"");
            SetField(@"TriggerEntityType", (JToken)"");
            SetField(@"TriggerEvent", (JToken)"");
        }

        /// <summary>
        /// Nested JSON object held in the DynamicContent field; its list properties are read and
        /// written as whole arrays through GetFieldArray and SetFieldArray.
        /// </summary>
        public class DynamicContentInfo : FieldObject, IDynamicContentInfo
        {
            [Field("AttachedEntities")]
            public IList<Guid> AttachedEntities { get { return this.GetFieldArray<Guid>(@"AttachedEntities"); } set { this.SetFieldArray(value, @"AttachedEntities"); } }

            [Field("Context")]
            public String Context { get { return GetField(@"Context"); } set { SetField(value, @"Context"); } }

            [Field("ForwardedRecipients")]
            public IList<Guid> ForwardedRecipients { get { return this.GetFieldArray<Guid>(@"ForwardedRecipients"); } set { this.SetFieldArray(value, @"ForwardedRecipients"); } }

            [Field("Priority")]
            public byte Priority { get { return this.GetField<byte>(@"Priority"); } set { SetField(value, @"Priority"); } }

            [Field("Urls")]
            public IList<String> Urls { get { return this.GetFieldArray<String>(@"Urls"); } set { this.SetFieldArray(value, @"Urls"); } }

            public override void InitializeAllFields()
            {
                // Seeds only its own five fields: the three lists start empty, Context blank and
                // Priority at 0.
                this.SetFieldArray(@"AttachedEntities", new List<Guid>());
                SetField(@"Context", (JToken)"");
                this.SetFieldArray(@"ForwardedRecipients", new List<Guid>());
                SetField(@"Priority", (JToken)0);
                this.SetFieldArray(@"Urls", new List<String>());
            }
        }
    }
}
