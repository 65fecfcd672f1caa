/*
 * Models an access credential as named fields held by the base Entity. Each property reads through
 * GetField, typed for DateTime, Guid, long and int values, and writes through SetField under the
 * key named in its Field attribute. Most fields also carry a FieldValidFlags attribute:
 * HKSupportRW on nearly all of them and PakRW on CredentialType. CardNumber, Facility, Format and
 * KeyPad carry no such flag. CredentialCode and FormatFriendlyName have only getters, so this
 * class offers no way to assign them.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    using System.Net.Http;
    using System.Web;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;

    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Linq;

    [EntityType("Credentials", typeof(ICredentialEntity), typeof(CredentialEntity))]
    public class CredentialEntity : Entity, ICredentialEntity
    {
        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("AccessStatus")]
        public string AccessStatus { get { return GetField("AccessStatus"); } set { SetField(value, "AccessStatus"); }
        }

        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("ActivationDate")]
        public DateTime ActivationDate { get { return GetField<DateTime>("ActivationDate"); } set { SetField(value, "ActivationDate"); } }

        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("BadgeTemplate")]
        public Guid BadgeTemplate { get { return GetField<Guid>("BadgeTemplate"); } set { SetField(value, "BadgeTemplate"); } }

        /// <summary>
        /// Stores only the cardholder's Guid, not the cardholder entity itself.
        /// </summary>
        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("Cardholder")]
        public Guid Cardholder { get { return GetField<Guid>("Cardholder"); } set { SetField(value, "Cardholder"); } }

        /// <summary>
        /// Read and written as a long, as Facility is.
        /// </summary>
        [Field("CardNumber")]
        public long CardNumber { get { return GetField<long>("CardNumber"); } set { SetField(value, "CardNumber"); } }

        /// <summary>
        /// Getter only, yet it carries the same HKSupportRW flag as the writable fields around it.
        /// </summary>
        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("CredentialCode")]
        public string CredentialCode { get { return GetField("CredentialCode"); } }

        [FieldValidFlags(EntityFlags.PakRW)]
        [Field("CredentialType")]
        public string CredentialType { get { return GetField("CredentialType"); } set { SetField(value, "CredentialType"); } }

        /// <summary>
        /// ExpirationDate, ExpirationDuration and ExpirationMode are three independent stored
        /// fields, and setting one does not change the others in this class.
        /// </summary>
        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("ExpirationDate")]
        public DateTime ExpirationDate { get { return GetField<DateTime>("ExpirationDate"); } set { SetField(value, "ExpirationDate"); } }

        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("ExpirationDuration")]
        public int ExpirationDuration { get { return GetField<int>("ExpirationDuration"); } set { SetField(value, "ExpirationDuration"); } }

        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("ExpirationMode")]
        public string ExpirationMode { get { return GetField("ExpirationMode"); } set { SetField(value, "ExpirationMode"); } }

        [Field("Facility")]
        public long Facility { get { return GetField<long>("Facility"); } set { SetField(value, "Facility"); } }

        /// <summary>
        /// Holds the format as a Guid, while FormatFriendlyName below is a separate read-only
        /// string field.
        /// </summary>
        [Field("Format")]
        public Guid Format { get { return GetField<Guid>("Format"); } set { SetField(value, "Format"); } }

        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("FormatFriendlyName")]
        public string FormatFriendlyName { get { return GetField("FormatFriendlyName"); } }

        [Field("KeyPad")]
        public string KeyPad { get { return GetField("KeyPad"); } set { SetField(value, "KeyPad"); } }

        [FieldValidFlags(EntityFlags.HKSupportRW)]
        [Field("UniqueId")]
        public string UniqueId { get { return GetField("UniqueId"); } set { SetField(value, "UniqueId"); } }

        /// <summary>
        /// Passes "Credentials", the same name registered in the EntityType attribute above.
        /// </summary>
        public CredentialEntity() : base("Credentials")
        {
        }

        /// <summary>
        /// Wraps an existing entity, leaving the copying of its data to the base constructor.
        /// </summary>
        public CredentialEntity(IEntity source) : base(source)
        {
        }
    }
}
