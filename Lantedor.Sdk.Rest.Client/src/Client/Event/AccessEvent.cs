/*
 * Models an access event that carries a cardholder, the credentials presented and a door side, on
 * top of the fields TimezoneEvent holds. Each property keeps no value of its own. Its getter reads
 * one named entry through GetField or GetFieldArray, and its setter writes that entry back.
 * InitializeAllFields gives every entry a default after the base class has set its own.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
#nullable enable
    using Attributes;
#nullable disable
    using Client.Interfaces;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Base for AccessUnknownCredentialEvent, which adds credential details on top of these fields.
    /// This class carries no Event attribute of its own.
    /// </summary>
    public class AccessEvent : TimezoneEvent, IAccessEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        /// <summary>
        /// The same literal key appears in the Field attribute, the getter, the setter and
        /// InitializeAllFields. Changing it in only one place makes them address different entries.
        /// </summary>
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

        [Field("CardholderDesc")]
        public string CardholderDesc
        {
            get
            {
                return this.GetField<string>("CardholderDesc");
            }
            set
            {
                this.SetField(value, "CardholderDesc");
            }
        }

        [Field("CardholderType")]
        public string CardholderType
        {
            get
            {
                return this.GetField<string>("CardholderType");
            }
            set
            {
                this.SetField(value, "CardholderType");
            }
        }

        /// <summary>
        /// Uses the array helpers rather than the single-value ones. Once InitializeAllFields has
        /// run, it holds an empty list rather than nothing.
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

        [Field("DoorSideGuid")]
        public Guid DoorSideGuid
        {
            get
            {
                return this.GetField<Guid>("DoorSideGuid");
            }
            set
            {
                this.SetField(value, "DoorSideGuid");
            }
        }


        [Field("DoorSideGuidDesc")]
        public string DoorSideGuidDesc
        {
            get
            {
                return this.GetField<string>("DoorSideGuidDesc");
            }
            set
            {
                this.SetField(value, "DoorSideGuidDesc");
            }
        }


        [Field("DoorSideGuidType")]
        public string DoorSideGuidType
        {
            get
            {
                return this.GetField<string>("DoorSideGuidType");
            }
            set
            {
                this.SetField(value, "DoorSideGuidType");
            }
        }


        /// <summary>
        /// Calls the base first so the TimezoneEvent entries exist, then gives each entry here a
        /// neutral value. Identifiers get Guid.Empty, and descriptions and types get an empty
        /// string. Each value is cast to JToken, which selects the name-first SetField form.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("Cardholder", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("CardholderDesc", (Newtonsoft.Json.Linq.JToken)"");
            this.SetField("CardholderType", (Newtonsoft.Json.Linq.JToken)"");
            this.SetFieldArray<Guid>("Credentials", new List<Guid>());
            this.SetField("DoorSideGuid", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("DoorSideGuidDesc", (Newtonsoft.Json.Linq.JToken)"");
            this.SetField("DoorSideGuidType", (Newtonsoft.Json.Linq.JToken)"");
        }
    }
}
