namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Access event built on the cardholder base. Its properties AccessPoint and DoorSide are named
    /// differently from DoorSideGuid in AccessEvent.
    /// </summary>
    public class CardholderAccessEvent : CardholderEvent, ICardholderAccessEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("AccessPoint")]
        public Guid AccessPoint
        {
            get
            {
                return this.GetField<Guid>("AccessPoint".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "AccessPoint".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("Credentials")]
        public IList<Guid> Credentials
        {
            get
            {
                // The same "Credentials" key as in AccessEvent, but trimmed here. It is
                // initialized with an empty list.
                return this.GetFieldArray<Guid>("Credentials".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetFieldArray<Guid>(value, "Credentials".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("DoorSide")]
        public Guid DoorSide
        {
            get
            {
                return this.GetField<Guid>("DoorSide".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "DoorSide".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("LicensePlateExactMatch")]
        public bool LicensePlateExactMatch
        {
            get
            {
                return this.GetField<bool>("LicensePlateExactMatch".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "LicensePlateExactMatch".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("UnderDuress")]
        public bool UnderDuress
        {
            get
            {
                return this.GetField<bool>("UnderDuress".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "UnderDuress".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("WrongPin")]
        public string WrongPin
        {
            get
            {
                return this.GetField<string>("WrongPin".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "WrongPin".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");

            }

        }

        /// <summary>
        /// Every flag defaults to false and WrongPin defaults to an empty string, so no field is
        /// left absent after initialization.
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
