/*
 * Fetches the OpenID providers for a directory and turns each into a sign-in option tied to that
 * directory. Any exception from the fetch, cancellation included, is logged and treated like a
 * null result. So the method still returns an event, possibly with no options. The event goes to
 * the optional callback before it is returned.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Options.Methods;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects
{
    internal sealed class RetrieveOpenIdProvidersSideEffect
    {
        private readonly IOidcClientSignInService _oidcClientSignInService;
        private readonly ILogger _logger;
        private readonly Action<OpenIdProvidersRetrievedEvent> _onOpenIdProvidersRetrieved;

        public RetrieveOpenIdProvidersSideEffect(IOidcClientSignInService oidcClientSignInService, ILoggerFactory loggerFactory, Action<OpenIdProvidersRetrievedEvent> onOpenIdProvidersRetrieved)
        {
            _oidcClientSignInService = oidcClientSignInService;
            _logger = loggerFactory.CreateLogger<RetrieveOpenIdProvidersSideEffect>();
            _onOpenIdProvidersRetrieved = onOpenIdProvidersRetrieved;
        }

        public async Task<IEvent> ExecuteAsync(DirectoryData directoryData, CancellationToken cancellationToken)
        {
            IEnumerable<OidcProviderData> identityProviders = null;
            try
            {
                identityProviders = await _oidcClientSignInService.GetIdpsProviderFromRest(directoryData.Directory, cancellationToken);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "An error has occured when getting OpenId Providers");
            }

            // A null or failed fetch becomes an empty sequence, so the Select below never sees
            // null.
            identityProviders ??= Enumerable.Empty<OidcProviderData>();

            // Select is lazy, so the options are rebuilt each time the sequence is enumerated,
            // whether by the callback, ToString or a consumer, and each pass yields new
            // OpenIdSignInOption objects.
            var options = identityProviders.Select(identityProvider => new OpenIdSignInOption(identityProvider.DisplayName, identityProvider.Id, directoryData));

            var openIdProvidersRetrievedEvent = new OpenIdProvidersRetrievedEvent(options);
            // The same event object goes to the callback and to the caller.
            _onOpenIdProvidersRetrieved?.Invoke(openIdProvidersRetrievedEvent);

            return openIdProvidersRetrievedEvent;
        }
    }
}
