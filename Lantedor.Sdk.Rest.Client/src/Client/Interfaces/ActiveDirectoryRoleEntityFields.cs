namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{

    /// <summary>
    /// Holds field name constants for the Active Directory role, on top of those in
    /// RoleEntityFields. Each string equals its IActiveDirectoryRole property name, including
    /// casing such as "DC", "UseDC" and "UseSSLConnection". Field keys are matched by these
    /// strings, so a change in casing or spelling would point at a different field. Credential
    /// fields such as Username and Password are named here too, next to the
    /// UseApplicationCredentials switch.
    /// </summary>
    public class ActiveDirectoryRoleEntityFields : RoleEntityFields
    {
        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.ConnectionStatus"/>.
        /// </summary>
        public const string ConnectionStatusField = "ConnectionStatus";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.DC"/>.
        /// </summary>
        public const string DCField = "DC";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.DefaultBadgeTemplate"/>.
        /// </summary>
        public const string DefaultBadgeTemplateField = "DefaultBadgeTemplate";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.DefaultCardFormat"/>.
        /// </summary>
        public const string DefaultCardFormatField = "DefaultCardFormat";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.Domain"/>.
        /// </summary>
        public const string DomainField = "Domain";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.ExternalAddress"/>.
        /// </summary>
        public const string ExternalAddressField = "ExternalAddress";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.MaxPictureSize"/>.
        /// </summary>
        public const string MaxPictureSizeField = "MaxPictureSize";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.MaxPictureSizeLimit"/>.
        /// </summary>
        public const string MaxPictureSizeLimitField = "MaxPictureSizeLimit";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.NetBiosName"/>.
        /// </summary>
        public const string NetBiosNameField = "NetBiosName";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.PartitionGuid"/>.
        /// </summary>
        public const string PartitionGuidField = "PartitionGuid";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.Password"/>.
        /// </summary>
        public const string PasswordField = "Password";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.Status"/>.
        /// </summary>
        public const string StatusField = "Status";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.UploadPicturesToActiveDirectory"/>.
        /// </summary>
        public const string UploadPicturesToActiveDirectoryField = "UploadPicturesToActiveDirectory";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.UseApplicationCredentials"/>.
        /// </summary>
        public const string UseApplicationCredentialsField = "UseApplicationCredentials";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.UseDC"/>.
        /// </summary>
        public const string UseDCField = "UseDC";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.UseGlobalCatalog"/>.
        /// </summary>
        public const string UseGlobalCatalogField = "UseGlobalCatalog";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.Username"/>.
        /// </summary>
        public const string UsernameField = "Username";

        /// <summary>
        /// Field name <see cref="IActiveDirectoryRole.UseSSLConnection"/>.
        /// </summary>
        public const string UseSSLConnectionField = "UseSSLConnection";



    }
}
