/*
 * Extends CardholderEvent with an access point, the credentials used, a door side, two flags and a
 * WrongPin text. Each property reads and writes one named entry through GetField and SetField, or
 * through the array helpers for Credentials. InitializeAllFields gives every entry a default after
 * CardholderEvent has seeded Cardholder.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Has no Event attribute. It keys the door side as DoorSide, whereas AccessEvent uses
    /// DoorSideGuid, so the two keys are not interchangeable.
    /// </summary>
    public class CardholderAccessEvent : CardholderEvent, ICardholderAccessEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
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

        /// <summary>
        /// Uses the same key and array form as AccessEvent.Credentials. The two classes share no
        /// base that declares it, so each declares its own copy.
        /// </summary>
        [Field("Credentials")]
        public IList<Guid> Credentials
        {
            get
            {
                return this.GetFieldArray<Guid>("Credentials");
            }
            set
            {
                this.SetFieldArray<Guid>(value, "Credentials");
            }
        }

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

        /// <summary>
        /// Both flags start as false once InitializeAllFields has run. After that, an entry never
        /// set and an explicit false read the same.
        /// </summary>
        [Field("LicensePlateExactMatch")]
        public bool LicensePlateExactMatch
        {
            get
            {
                return this.GetField<bool>("LicensePlateExactMatch");
            }
            set
            {
                this.SetField(value, "LicensePlateExactMatch");
            }
        }

        [Field("UnderDuress")]
        public bool UnderDuress
        {
            get
            {
                return this.GetField<bool>("UnderDuress");
            }
            set
            {
                this.SetField(value, "UnderDuress");
            }
        }

        /// <summary>
        /// Held as a string and seeded with an empty string, not a bool like the two flags above
        /// it.
        /// </summary>
        [Field("WrongPin")]
        public string WrongPin
        {
            get
            {
                return this.GetField<string>("WrongPin");
            }
            set
            {
                this.SetField(value, "WrongPin");

            }

        }

        /// <summary>
        /// Seeds AccessPoint and DoorSide with Guid.Empty, Credentials with an empty list, both
        /// flags with false and WrongPin with an empty string.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("AccessPoint", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetFieldArray<Guid>("Credentials", new List<Guid>());
            this.SetField("DoorSide", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("LicensePlateExactMatch", (Newtonsoft.Json.Linq.JToken)false);
            this.SetField("UnderDuress", (Newtonsoft.Json.Linq.JToken)false);
            this.SetField("WrongPin", (Newtonsoft.Json.Linq.JToken)"");
        }
    }
}
