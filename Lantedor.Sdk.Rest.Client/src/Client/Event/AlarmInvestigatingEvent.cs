/*
 * Alarm event tagged with an Event attribute named AlarmInvestigating that records who is
 * investigating the alarm: an entity id plus its description and type text. The three fields are
 * JSON values keyed like their Field attributes and are seeded after every AlarmEvent field.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    [Event("AlarmInvestigating")]
    public class AlarmInvestigatingEvent : AlarmEvent, IAlarmInvestigatingEvent
    {
        [Field("InvestigatedBy")]
        public Guid InvestigatedBy { get { return this.GetField<Guid>(@"InvestigatedBy"); } set { SetField(value, @"InvestigatedBy"); } }

        [Field("InvestigatedByDesc")]
        public String InvestigatedByDesc { get { return GetField(@"InvestigatedByDesc"); } set { SetField(value, @"InvestigatedByDesc"); } }

        [Field("InvestigatedByType")]
        public String InvestigatedByType { get { return GetField(@"InvestigatedByType"); } set { SetField(value, @"InvestigatedByType"); } }

        public AlarmInvestigatingEvent() { }

        public override void InitializeAllFields()
        {
            // Base seeding comes first, so the alarm fields and nested DynamicContent are set
            // before the investigator fields.
            base.InitializeAllFields();
            SetField(@"InvestigatedBy", (JToken)Guid.Empty);
            SetField(@"InvestigatedByDesc", (JToken)"");
            SetField(@"InvestigatedByType", (JToken)"");
        }
    }
}
