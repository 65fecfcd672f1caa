namespace Lantedor.Mobile.Core.OpenID
{
    /// <summary>
    /// An OpenID Connect identity provider offered for signing in.
    /// </summary>
    public class OidcProviderData
    {
        /// <summary>
        /// Initializes the provider data.
        /// </summary>
        public OidcProviderData(string authority, string displayName, string id)
        {
            Authority = authority;
            DisplayName = displayName;
            Id = id;
        }

        /// <summary>
        /// Gets the name shown to the user.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the address of the provider.
        /// </summary>
        public string Authority { get; }

        /// <summary>
        /// Gets the provider's identifier (its authentication role).
        /// </summary>
        public string Id { get; }
    }
}
