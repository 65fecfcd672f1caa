/*
 * Adds a single Cardholder Guid to TimezoneEvent. Every cardholder event class here derives from
 * it and calls its InitializeAllFields before seeding its own entries.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    public class CardholderEvent : TimezoneEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("Cardholder")]
        public Guid Cardholder
        {
            get
            {
                return this.GetField<Guid>("Cardholder");
            }
            set
            {
                this.SetField(value, "Cardholder");
            }
        }

        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("Cardholder", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
        }
    }
}
