namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    /// <summary>
    /// Registered as "CardholderAntipassback". It adds area-direction and door-side Guids to the
    /// cardholder base.
    /// </summary>
    [Event("CardholderAntipassback")]
    public class CardholderAntipassbackEvent : CardholderEvent, ICardholderAntipassbackEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("AreaDirectionGuid")]
        public Guid AreaDirectionGuid
        {
            get
            {
                return this.GetField<Guid>("AreaDirectionGuid".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAntipassbackEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "AreaDirectionGuid".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAntipassbackEvent.cs");
            }
        }

        [Field("DoorSideGuid")]
        public Guid DoorSideGuid
        {
            get
            {
                return this.GetField<Guid>("DoorSideGuid".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAntipassbackEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "DoorSideGuid".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAntipassbackEvent.cs");
            }
        }

        /// <summary>
        /// Both Guids start as Guid.Empty, and the Cardholder field comes from the base call.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("AreaDirectionGuid", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("DoorSideGuid", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
        }
    }
}
