namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    /// <summary>
    /// Base for cardholder identity checks. It records where the check happened as five location
    /// Guids.
    /// </summary>
    public class CardholderIdentityValidationEvent : CardholderEvent, ICardholderIdentityValidationEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("AccessPoint")]
        public Guid AccessPoint
        {
            get
            {
                return this.GetField<Guid>("AccessPoint".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "AccessPoint".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
        }

        /// <summary>
        /// Area, Door, DoorSide and Unit follow the same pattern. The Field attribute, the getter
        /// key and the setter key must all stay the same string.
        /// </summary>
        [Field("Area")]
        public Guid Area
        {
            get
            {
                return this.GetField<Guid>("Area".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "Area".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
        }

        [Field("Door")]
        public Guid Door
        {
            get
            {
                return this.GetField<Guid>("Door".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "Door".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
        }

        [Field("DoorSide")]
        public Guid DoorSide
        {
            get
            {
                return this.GetField<Guid>("DoorSide".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "DoorSide".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
        }

        [Field("Unit")]
        public Guid Unit
        {
            get
            {
                return this.GetField<Guid>("Unit".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "Unit".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/CardholderIdentityValidationEvent.cs");
            }
        }

        /// <summary>
        /// All five location fields start as Guid.Empty. A level the event did not report keeps
        /// that value rather than being absent.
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
