using Lantedor.Mobile.Core.OpenID;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Signs in through the OpenID Connect providers of a Security Center system.
    /// </summary>
    public interface IOidcClientSignInService
    {
        /// <summary>
        /// Gets the identity providers the system offers for <paramref name="openIdDiscovery"/>.
        /// </summary>
        Task<List<OidcProviderData>> GetIdpsProviderFromRest(string openIdDiscovery, CancellationToken cancellationToken);

        /// <summary>
        /// Signs in with the request's provider.
        /// </summary>
        Task<IOidcLoginResult> SignInAsync(OidcSignInRequest oidcSignInRequest, CancellationToken cancellationToken);

        /// <summary>
        /// Forgets the OpenID Connect session.
        /// </summary>
        void OidcSignOut();
    }
}
