/*
 * Lists the property names of a cardholder entity as string constants over those from
 * EntityFields. Each value is the constant's name without the Field suffix, so LastNameField is
 * "LastName".
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class CardholderEntityFields : EntityFields
    {
        public const string AccessPermissionLevelField = "AccessPermissionLevel";
        public const string AccessStatusField = "AccessStatus";
        /// <summary>
        /// ActivationDate and the three Expiration names carry the same strings as in
        /// CredentialEntityFields, but each class declares its own copies.
        /// </summary>
        public const string ActivationDateField = "ActivationDate";
        public const string AntipassbackExemptionField = "AntipassbackExemption";
        public const string AntipassbackExemptionIsInheritedField = "AntipassbackExemptionIsInherited";
        public const string CanEscortField = "CanEscort";
        public const string EmailAddressField = "EmailAddress";
        public const string ExpirationDateField = "ExpirationDate";
        public const string ExpirationDurationField = "ExpirationDuration";
        public const string ExpirationModeField = "ExpirationMode";
        public const string FirstNameField = "FirstName";
        public const string HasPictureField = "HasPicture";
        /// <summary>
        /// Its value ends in "FromGroup", while the cardholder-group constant ends in
        /// "FromParentGroup"; the two are different names.
        /// </summary>
        public const string InheritAccessPermissionLevelFromGroupField = "InheritAccessPermissionLevelFromGroup";
        public const string IsVisitorField = "IsVisitor";
        /// <summary>
        /// The three LastAccess names are separate keys.
        /// </summary>
        public const string LastAccessField = "LastAccess";
        public const string LastAccessGrantedField = "LastAccessGranted";
        public const string LastAccessLocationField = "LastAccessLocation";
        public const string LastNameField = "LastName";
        public const string MobilePhoneNumberField = "MobilePhoneNumber";
        public const string PictureIdField = "PictureId";
        public const string UseExtendedGrantTimeField = "UseExtendedGrantTime";
    }
}
