/*
 * Lists the property names of a credential entity as string constants over those from
 * EntityFields. Each value is the constant's name without the Field suffix.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class CredentialEntityFields : EntityFields
    {
        public const string AccessStatusField = "AccessStatus";
        public const string ActivationDateField = "ActivationDate";
        public const string BadgeTemplateField = "BadgeTemplate";
        /// <summary>
        /// Value "Cardholder"; its counterparts are the names in CardholderEntityFields.
        /// </summary>
        public const string CardholderField = "Cardholder";
        public const string CardNumberField = "CardNumber";
        public const string CredentialCodeField = "CredentialCode";
        public const string CredentialTypeField = "CredentialType";
        public const string ExpirationDateField = "ExpirationDate";
        public const string ExpirationDurationField = "ExpirationDuration";
        public const string ExpirationModeField = "ExpirationMode";
        public const string FacilityField = "Facility";
        public const string FormatField = "Format";
        public const string FormatFriendlyNameField = "FormatFriendlyName";
        public const string KeyPadField = "KeyPad";
        /// <summary>
        /// Same string as the UniqueIdField of DeviceEntityFields and InterfaceModuleEntityFields.
        /// </summary>
        public const string UniqueIdField = "UniqueId";
    }
}
