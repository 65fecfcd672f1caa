/*
 * Alarm event tagged AlarmTriggered that adds only the time the alarm was triggered, stored as a
 * JSON field named like its Field attribute.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    [Event("AlarmTriggered")]
    public class AlarmTriggeredEvent : AlarmEvent, IAlarmTriggeredEvent
    {
        [Field("TriggeredTime")]
        public DateTime TriggeredTime { get { return this.GetField<DateTime>(@"TriggeredTime"); } set { SetField(value, @"TriggeredTime"); } }

        public AlarmTriggeredEvent() { }

        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            // DateTime.MinValue is the default until a real trigger time is set.
            SetField(@"TriggeredTime", (JToken)DateTime.MinValue);
        }
    }
}
