using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.SecurityCenterClient;
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// The OpenID Connect providers a directory offers, read from its v2/DirectoryAuth calls: the
/// discovery lists them by name and id, and each provider's information gives its authority. The
/// sign-in itself runs through <see cref="Data.OpenIdSignInDataCreator"/>.
/// </summary>
public sealed class OidcClientSignInService : IOidcClientSignInService
{
    private readonly IHttpsRequestService _httpsRequestService;

    public OidcClientSignInService(IHttpsRequestService httpsRequestService)
    {
        _httpsRequestService = httpsRequestService;
    }

    /// <summary>
    /// A directory that refuses the discovery offers no provider.
    /// </summary>
    public async Task<List<OidcProviderData>> GetIdpsProviderFromRest(string openIdDiscovery, CancellationToken cancellationToken)
    {
        var providers = new List<OidcProviderData>();
        foreach (var item in (await GetAsync(openIdDiscovery, "v2/DirectoryAuth/discovery", cancellationToken).ConfigureAwait(false) as JArray ?? new JArray()))
        {
            var id = (string)item["Id"];
            var info = await GetAsync(openIdDiscovery, $"v2/DirectoryAuth?Provider={Uri.EscapeDataString(id ?? string.Empty)}", cancellationToken).ConfigureAwait(false);
            providers.Add(new OidcProviderData((string)info?["Authority"], (string)item["DisplayName"], id));
        }

        return providers;
    }

    public Task<IOidcLoginResult> SignInAsync(OidcSignInRequest oidcSignInRequest, CancellationToken cancellationToken) =>
        throw new NotSupportedException("OpenID sign-ins run through the sign-in data creator.");

    /// <summary>
    /// No OpenID session is kept here: the tokens are the sign-in's.
    /// </summary>
    public void OidcSignOut()
    {
    }

    /// <summary>
    /// The call's result (the body, or the Result of its Rsp envelope); null when refused.
    /// </summary>
    private async Task<JToken> GetAsync(string directory, string path, CancellationToken cancellationToken)
    {
        using var response = await _httpsRequestService.GetAsync(WorkspaceSecurityCenterClient.ExtractUrlFromDirectory(directory, path), cancellationToken).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            return null;
        }

        var body = JToken.Parse(await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false));
        return body.SelectToken("Rsp.Result") ?? body;
    }
}
