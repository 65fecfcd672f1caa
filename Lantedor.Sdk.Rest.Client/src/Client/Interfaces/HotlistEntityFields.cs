/*
 * Names the hotlist properties as string constants, extending ContentFileEntityFields, so
 * HotlistEntityFields.PathField and the general EntityFields names also resolve. ColorField
 * carries the same "Color" string as AlarmEntityFields and PermitRuleEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class HotlistEntityFields : ContentFileEntityFields
    {
        public const string ColorField = "Color";
        public const string DownloadOnlyAtLogonField = "DownloadOnlyAtLogon";
        public const string EmailNotificationAddressField = "EmailNotificationAddress";
        public const string ExpeditiveTransferField = "ExpeditiveTransfer";
        public const string HitPriorityField = "HitPriority";
        public const string IsCovertField = "IsCovert";
        public const string OverridePrivacyField = "OverridePrivacy";
        public const string SoundFileField = "SoundFile";
        public const string UseWildcardsField = "UseWildcards";
    }
}
