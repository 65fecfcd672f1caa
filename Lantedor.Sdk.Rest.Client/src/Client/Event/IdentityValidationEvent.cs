/*
 * Timezone event that records the entities involved in an identity validation: area, cardholder,
 * door, door side and unit, each stored only as a Guid id with no description or type text. Each
 * property reads and writes a JSON field keyed like its Field attribute.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    public class IdentityValidationEvent : TimezoneEvent, IIdentityValidationEvent
    {
        [Field("Area")]
        public Guid Area { get { return this.GetField<Guid>(@"Area"); } set { SetField(value, @"Area"); } }

        [Field("Cardholder")]
        public Guid Cardholder { get { return this.GetField<Guid>(@"Cardholder"); } set { SetField(value, @"Cardholder"); } }

        [Field("Door")]
        public Guid Door { get { return this.GetField<Guid>(@"Door"); } set { SetField(value, @"Door"); } }

        [Field("DoorSide")]
        public Guid DoorSide { get { return this.GetField<Guid>(@"DoorSide"); } set { SetField(value, @"DoorSide"); } }

        [Field("Unit")]
        public Guid Unit { get { return this.GetField<Guid>(@"Unit"); } set { SetField(value, @"Unit"); } }

        public IdentityValidationEvent() { }

        public override void InitializeAllFields()
        {
            // TimezoneEvent's fields are seeded first; then all five ids start as Guid.Empty, so
            // any entity not yet set holds the empty Guid.
            base.InitializeAllFields();
            SetField(@"Area", (JToken)Guid.Empty);
            SetField(@"Cardholder", (JToken)Guid.Empty);
            SetField(@"Door", (JToken)Guid.Empty);
            SetField(@"DoorSide", (JToken)Guid.Empty);
            SetField(@"Unit", (JToken)Guid.Empty);
        }
    }
}
