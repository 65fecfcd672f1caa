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
                return this.GetField<uint>((string)"BitLength".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"BitLength".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }

        }

        [Field("CardFormat")]
        public Guid CardFormat
        {
            get
            {
                return this.GetField<Guid>((string)"CardFormat".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"CardFormat".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }

        }

        [Field("CredentialType")]
        public string CredentialType
        {
            get
            {
                return this.GetField<string>((string)"CredentialType".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"CredentialType".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
        }

        [Field("UniqueID")]
        public string UniqueID
        {
            get
            {
                return this.GetField<string>((string)"UniqueID".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
            set
            {
                this.SetField((Newtonsoft.Json.Linq.JToken)value, (string)"UniqueID".Trim(), (string)"/Users/runner/work/1/s/Role/Dependencies/Lantedor.Sdk.Rest.Client/Client/Event/AccessControl/AccessUnknownCredentialEvent.cs");
            }
        }


        /// <summary>
        /// BitLength is the only field here that defaults to a null token rather than a typed zero,
        /// so reading it before it is set depends on how GetField&lt;uint&gt; handles null.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField((string)"BitLength", (Newtonsoft.Json.Linq.JToken)null);
            // CardFormat defaults to Guid.Empty, and the two string fields default to empty
            // strings.
            this.SetField((string)"CardFormat", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField((string)"CredentialType", (Newtonsoft.Json.Linq.JToken)"");
            this.SetField((string)"UniqueID", (Newtonsoft.Json.Linq.JToken)"");
        }
    }
}
