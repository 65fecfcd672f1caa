/*
 * Timezone event that adds the access point and door side involved in a credential status change,
 * each as a Guid id with description text, plus a type string for the door side. Properties read
 * and write JSON fields keyed by the same strings as their Field attributes. InitializeAllFields
 * seeds the TimezoneEvent fields first, then sets both ids to Guid.Empty and the texts to empty
 * strings.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    public class CredentialStatusEvent : TimezoneEvent, ICredentialStatusEvent
    {
        [Field("AccessPointGuid")]
        public Guid AccessPointGuid { get { return this.GetField<Guid>(@"AccessPointGuid"); } set { SetField(value, @"AccessPointGuid"); } }

        [Field("AccessPointGuidDesc")]
        public String AccessPointGuidDesc { get { return GetField(@"AccessPointGuidDesc"); } set { SetField(value, @"AccessPointGuidDesc"); } }

        [Field("DoorSideGuid")]
        public Guid DoorSideGuid { get { return this.GetField<Guid>(@"DoorSideGuid"); } set { SetField(value, @"DoorSideGuid"); } }

        [Field("DoorSideGuidDesc")]
        public String DoorSideGuidDesc { get { return GetField(@"DoorSideGuidDesc"); } set { SetField(value, @"DoorSideGuidDesc"); } }

        /// <summary>
        /// Only the door side has a type field; the access point has just an id and a description.
        /// </summary>
        [Field("DoorSideGuidType")]
        public String DoorSideGuidType { get { return GetField(@"DoorSideGuidType"); } set { SetField(value, @"DoorSideGuidType"); } }

        public CredentialStatusEvent() { }

        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            SetField(@"AccessPointGuid", (JToken)Guid.Empty);
            SetField(@"AccessPointGuidDesc", (JToken)"");
            SetField(@"DoorSideGuid", (JToken)Guid.Empty);
            SetField(@"DoorSideGuidDesc", (JToken)"");
            SetField(@"DoorSideGuidType", (JToken)"");
        }
    }
}
