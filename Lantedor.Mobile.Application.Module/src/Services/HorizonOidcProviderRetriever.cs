/*
 * Wraps another OIDC sign-in service. Sign-in and sign-out pass straight through, and only the
 * provider lookup changes when the Horizon environment is active. In that case a single provider
 * entry is built from the discovery address and an authentication role id. The id comes from the
 * Horizon role retriever, or, if that fails, from the first provider of the wrapped service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Workspace;
using Lantedor.Workspace.Services.Horizon;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

public sealed class HorizonOidcProviderRetriever : IOidcClientSignInService
{
    private readonly IOidcClientSignInService _oidcClientSignInService;
    private readonly IEnvironmentService _environmentService;
    private readonly IHorizonAuthenticationRoleRetriever _horizonAuthenticationRoleRetriever;
    private readonly ILogger<HorizonOidcProviderRetriever> _logger;

    public HorizonOidcProviderRetriever(
        IOidcClientSignInService oidcClientSignInService,
        IEnvironmentService environmentService,
        IHorizonAuthenticationRoleRetriever horizonAuthenticationRoleRetriever,
        ILogger<HorizonOidcProviderRetriever> logger)
    {
        _oidcClientSignInService = oidcClientSignInService;
        _environmentService = environmentService;
        _horizonAuthenticationRoleRetriever = horizonAuthenticationRoleRetriever;
        _logger = logger;
    }

    public async Task<List<OidcProviderData>> GetIdpsProviderFromRest(string openIdDiscovery, CancellationToken cancellationToken)
    {
        if (!_environmentService.IsHorizonEnvironmentActive())
        {
            return await _oidcClientSignInService.GetIdpsProviderFromRest(openIdDiscovery, cancellationToken);
        }

        // An empty id marks that the Horizon lookup produced nothing. Any exception from that
        // lookup is only logged at debug level and leads to the fallback below.
        string authenticationRoleId = string.Empty;
        try
        {
            var authenticationRoleGuid = await _horizonAuthenticationRoleRetriever.GetAuthenticationRoleIdAsync(openIdDiscovery, cancellationToken);

            authenticationRoleId = authenticationRoleGuid.ToString();
        }
        catch (Exception exc)
        {
            _logger.LogDebug(exc,"Exception caught while trying to get AuthenticationRoleID on directory {Directory}", openIdDiscovery);
        }

        if (authenticationRoleId == string.Empty)
        {
            var providers = await _oidcClientSignInService.GetIdpsProviderFromRest(openIdDiscovery, cancellationToken);

            // The fallback takes the first provider returned by the wrapped service. An empty list
            // makes First throw and a null list fails the guard, so in either case the call fails
            // instead of returning no providers.
            var firstProvider = providers?.First();
            Guard.IsNotNull(firstProvider);

            authenticationRoleId = firstProvider.Id;
        }

        // In this branch the list holds exactly one entry: the discovery address, an empty second
        // argument and the role id found above.
        return new List<OidcProviderData>
        {
            new(openIdDiscovery, string.Empty, authenticationRoleId) { }
            
        };
    }

    public Task<IOidcLoginResult> SignInAsync(OidcSignInRequest oidcSignInRequest, CancellationToken cancellationToken)
    {
        return _oidcClientSignInService.SignInAsync(oidcSignInRequest, cancellationToken);
    }

    public void OidcSignOut()
    {
        _oidcClientSignInService.OidcSignOut();
    }
}
