/*
 * Names the properties shared by federation roles as string constants over those from
 * RoleEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class FederationBaseRoleEntityFields : RoleEntityFields
    {
        public const string DefaultParentAreaField = "DefaultParentArea";
        public const string EnablePlaybackField = "EnablePlayback";
        public const string IPField = "IP";
        /// <summary>
        /// Holds only the property name "Password", no credential value.
        /// </summary>
        public const string PasswordField = "Password";
        public const string PortField = "Port";
        public const string StatusDescriptionField = "StatusDescription";
        public const string StreamingVersionField = "StreamingVersion";
        public const string UsernameField = "Username";
    }
}
