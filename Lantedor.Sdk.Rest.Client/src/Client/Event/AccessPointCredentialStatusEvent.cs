/*
 * Describes a credential's status at a door side. It holds a credential identifier with its
 * description, plus a door side identifier with its description and type, on top of the
 * TimezoneEvent fields. Each getter and setter maps its property to one named entry through
 * GetField and SetField. InitializeAllFields gives every entry a default once the base has done
 * the same.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;
    using System;

    /// <summary>
    /// Carries no Event attribute. Unlike AccessEvent, it has no cardholder and no credential list,
    /// only a single CredentialGuid.
    /// </summary>
    public class AccessPointCredentialStatusEvent : TimezoneEvent, IAccessPointCredentialStatusEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        /// <summary>
        /// Setting this property does not change CredentialGuidDesc, because the two are separate
        /// entries that callers must keep consistent themselves.
        /// </summary>
        [Field("CredentialGuid")]
        public Guid CredentialGuid
        {
            get
            {
                return this.GetField<Guid>("CredentialGuid");
            }
            set
            {
                this.SetField(value, "CredentialGuid");
            }

        }

        [Field("CredentialGuidDesc")]
        public string CredentialGuidDesc
        {
            get
            {
                return this.GetField<string>("CredentialGuidDesc");
            }
            set
            {
                this.SetField(value, "CredentialGuidDesc");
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
        /// Sets the base defaults first, then seeds the two identifiers with Guid.Empty and the
        /// three text entries with empty strings, each cast to JToken.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            this.SetField("CredentialGuid", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("CredentialGuidDesc", (Newtonsoft.Json.Linq.JToken)"");
            this.SetField("DoorSideGuid", (Newtonsoft.Json.Linq.JToken)Guid.Empty);
            this.SetField("DoorSideGuidDesc", (Newtonsoft.Json.Linq.JToken)"");
            this.SetField("DoorSideGuidType", (Newtonsoft.Json.Linq.JToken)"");
        }
    }
}
