/*
 * Extends AccessEvent with a credential's bit length, card format, credential type and unique
 * identifier, and tags the class with the AccessUnknownCredential event name. Because it inherits
 * from AccessEvent, the cardholder, credential list and door side entries are present as well.
 * Those entries are seeded by the base InitializeAllFields call.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    [Event("AccessUnknownCredential")]
    public class AccessUnknownCredentialEvent : AccessEvent, IAccessUnknownCredentialEvent, IAccessEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        /// <summary>
        /// Read and written as an unsigned 32-bit integer through the shared field store.
        /// </summary>
        [Field("BitLength")]
        public uint BitLength
        {
            get
            {
                return this.GetField<uint>("BitLength");
            }
            set
            {
                this.SetField(value, "BitLength");
            }

        }

        /// <summary>
        /// Held as a Guid, not a format name string, and seeded with Guid.Empty.
        /// </summary>
        [Field("CardFormat")]
        public Guid CardFormat
        {
            get
            {
                return this.GetField<Guid>("CardFormat");
            }
            set
            {
                this.SetField(value, "CardFormat");
            }

        }

        [Field("CredentialType")]
        public string CredentialType
        {
            get
            {
                return this.GetField<string>("CredentialType");
            }
            set
            {
                this.SetField(value, "CredentialType");
            }
        }

        [Field("UniqueID")]
        public string UniqueID
        {
            get
            {
                return this.GetField<string>("UniqueID");
            }
            set
            {
                this.SetField(value, "UniqueID");
            }
        }


        /// <summary>
        /// Sets AccessEvent's defaults first, so every inherited entry exists before these four are
        /// added.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("BitLength", null);
            this.SetField("CardFormat", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("CredentialType", (Newtonsoft.Json.Linq.JToken)"");
            this.SetField("UniqueID", (Newtonsoft.Json.Linq.JToken)"");
        }
    }
}
