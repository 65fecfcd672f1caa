namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    /// <summary>
    /// Adds raw card-read details to AccessEvent for a credential that did not resolve.
    /// </summary>
    [Event("AccessUnknownCredential")]
    public class AccessUnknownCredentialEvent : AccessEvent, IAccessUnknownCredentialEvent, IAccessEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        [Field("BitLength")]
        public uint BitLength
        {
            get
            {
                return this.GetField<uint>("BitLength".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "BitLength".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }

        }

        [Field("CardFormat")]
        public Guid CardFormat
        {
            get
            {
                return this.GetField<Guid>("CardFormat".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "CardFormat".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }

        }

        [Field("CredentialType")]
        public string CredentialType
        {
            get
            {
                return this.GetField<string>("CredentialType".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "CredentialType".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
        }

        [Field("UniqueID")]
        public string UniqueID
        {
            get
            {
                return this.GetField<string>("UniqueID".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, "UniqueID".Trim(), "/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
        }


        /// <summary>
        /// BitLength is the only field here that defaults to a null token rather than a typed zero,
        /// so reading it before it is set depends on how GetField&lt;uint&gt; handles null.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("BitLength", null);
            // CardFormat defaults to Guid.Empty, and the two string fields default to empty
            // strings.
            this.SetField("CardFormat", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("CredentialType", (Newtonsoft.Json.Linq.JToken)"");
            this.SetField("UniqueID", (Newtonsoft.Json.Linq.JToken)"");
        }
    }
}
