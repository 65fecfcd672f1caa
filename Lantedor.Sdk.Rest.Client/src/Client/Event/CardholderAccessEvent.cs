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
                return this.GetField<Guid>((string)"AccessPoint".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"AccessPoint".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("Credentials")]
        public IList<Guid> Credentials
        {
            get
            {
                // The same "Credentials" key as in AccessEvent, but trimmed here. It is
                // initialized with an empty list.
                return this.GetFieldArray<Guid>((string)"Credentials".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetFieldArray<Guid>(value, (string)"Credentials".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("DoorSide")]
        public Guid DoorSide
        {
            get
            {
                return this.GetField<Guid>((string)"DoorSide".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"DoorSide".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("LicensePlateExactMatch")]
        public bool LicensePlateExactMatch
        {
            get
            {
                return this.GetField<bool>((string)"LicensePlateExactMatch".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"LicensePlateExactMatch".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("UnderDuress")]
        public bool UnderDuress
        {
            get
            {
                return this.GetField<bool>((string)"UnderDuress".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"UnderDuress".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
        }

        [Field("WrongPin")]
        public string WrongPin
        {
            get
            {
                return this.GetField<string>((string)"WrongPin".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"WrongPin".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderAccessEvent.cs");

            }

        }

        /// <summary>
        /// Every flag defaults to false and WrongPin defaults to an empty string, so no field is
        /// left absent after initialization.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField((string)"AccessPoint", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetFieldArray<Guid>((string)"Credentials", (IList<Guid>)new List<Guid>());
            this.SetField((string)"DoorSide", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField((string)"LicensePlateExactMatch", (Newtonsoft.Json.Linq.JToken)false);
            this.SetField((string)"UnderDuress", (Newtonsoft.Json.Linq.JToken)false);
            this.SetField((string)"WrongPin", (Newtonsoft.Json.Linq.JToken)"");
        }
    }
}
