/*
 * Alarm event that adds who acknowledged the alarm and why, on top of the fields AlarmEvent
 * carries. Each property reads or writes a JSON field under the same string as its Field
 * attribute, and InitializeAllFields seeds these four fields after the inherited ones.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    public class AlarmAcknowledgedEvent : AlarmEvent, IAlarmAcknowledgedEvent
    {
        [Field("AckBy")]
        public Guid AckBy { get { return this.GetField<Guid>(@"AckBy"); } set { SetField(value, @"AckBy"); } }

        [Field("AckByDesc")]
        public String AckByDesc { get { return GetField(@"AckByDesc"); } set { SetField(value, @"AckByDesc"); } }

        [Field("AckByType")]
        public String AckByType { get { return GetField(@"AckByType"); } set { SetField(value, @"AckByType"); } }

        [Field("AckReason")]
        public int AckReason { get { return this.GetField<int>(@"AckReason"); } set { SetField(value, @"AckReason"); } }

        public AlarmAcknowledgedEvent() { }

        public override void InitializeAllFields()
        {
            // Runs AlarmEvent's seeding first, so DynamicContent, the trigger fields and the other
            // alarm fields get their defaults too.
            base.InitializeAllFields();
            SetField(@"AckBy", (JToken)Guid.Empty);
            SetField(@"AckByDesc", (JToken)"");
            SetField(@"AckByType", (JToken)"");
            SetField(@"AckReason", (JToken)0);
        }
    }
}
