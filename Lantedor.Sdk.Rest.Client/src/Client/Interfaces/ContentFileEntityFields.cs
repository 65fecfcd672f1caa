/*
 * Names five content file properties as string constants; HotlistEntityFields derives from this
 * class and reaches them too.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class ContentFileEntityFields : EntityFields
    {
        /// <summary>
        /// Holds only the property name "Password", no credential value.
        /// </summary>
        public const string PasswordField = "Password";
        public const string PathField = "Path";
        public const string SchemaField = "Schema";
        public const string SupportsEditorField = "SupportsEditor";
        public const string UserNameField = "UserName";
    }
}
