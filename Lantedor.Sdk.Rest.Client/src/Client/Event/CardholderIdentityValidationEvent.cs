/*
 * Extends CardholderEvent with five Guid location entries: access point, area, door, door side and
 * unit. The properties read and write named entries through GetField and SetField.
 * InitializeAllFields sets all five to Guid.Empty after the base has seeded Cardholder and the
 * TimezoneEvent entries.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    /// <summary>
    /// Base for CardholderAccessGrantConfirmationRequestedEvent, which adds a biometric score. This
    /// class has no Event attribute of its own.
    /// </summary>
    public class CardholderIdentityValidationEvent : CardholderEvent, ICardholderIdentityValidationEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("AccessPoint")]
        public Guid AccessPoint
        {
            get
            {
                return this.GetField<Guid>("AccessPoint");
            }
            set
            {
                this.SetField(value, "AccessPoint");
            }
        }

        [Field("Area")]
        public Guid Area
        {
            get
            {
                return this.GetField<Guid>("Area");
            }
            set
            {
                this.SetField(value, "Area");
            }
        }

        [Field("Door")]
        public Guid Door
        {
            get
            {
                return this.GetField<Guid>("Door");
            }
            set
            {
                this.SetField(value, "Door");
            }
        }

        /// <summary>
        /// Uses the DoorSide key, which matches CardholderAccessEvent rather than the DoorSideGuid
        /// key of AccessEvent.
        /// </summary>
        [Field("DoorSide")]
        public Guid DoorSide
        {
            get
            {
                return this.GetField<Guid>("DoorSide");
            }
            set
            {
                this.SetField(value, "DoorSide");
            }
        }

        [Field("Unit")]
        public Guid Unit
        {
            get
            {
                return this.GetField<Guid>("Unit");
            }
            set
            {
                this.SetField(value, "Unit");
            }
        }

        /// <summary>
        /// Calls the base first so Cardholder already exists, then seeds the five location entries
        /// with Guid.Empty.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("AccessPoint", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("Area", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("Door", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("DoorSide", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("Unit", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
        }
    }
}
