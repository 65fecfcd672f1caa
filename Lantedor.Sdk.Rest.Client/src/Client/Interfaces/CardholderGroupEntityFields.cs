/*
 * Names the properties of a cardholder group as string constants over those from EntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class CardholderGroupEntityFields : EntityFields
    {
        /// <summary>
        /// Same string as the AccessPermissionLevelField of CardholderEntityFields and
        /// AreaEntityFields.
        /// </summary>
        public const string AccessPermissionLevelField = "AccessPermissionLevel";
        public const string AntipassbackExemptionField = "AntipassbackExemption";
        public const string AntipassbackExemptionIsInheritedField = "AntipassbackExemptionIsInherited";
        public const string EmailAddressField = "EmailAddress";
        /// <summary>
        /// Differs from CardholderEntityFields by the word "Parent", so the two strings never
        /// match.
        /// </summary>
        public const string InheritAccessPermissionLevelFromParentGroupField = "InheritAccessPermissionLevelFromParentGroup";
        public const string IsVisitorGroupField = "IsVisitorGroup";
    }
}
