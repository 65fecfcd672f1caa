/*
 * Obtains a new OpenID token for a stored sign-in by running the OpenID sign-in flow through the
 * supplied browser. It always ends with an OpenIdTokenRefreshedEvent. Cancellation and errors
 * yield one with a null token, so its Succeeded is false.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Lantedor.Workspace.Services.SignIn.Options.Methods;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

public sealed class RefreshOpenIdTokenSideEffect
{
    private readonly IOpenIdSignInDataCreator _openIdSignInDataCreator;
    private readonly ILogger<RefreshOpenIdTokenSideEffect> _logger;

    public RefreshOpenIdTokenSideEffect(IOpenIdSignInDataCreator openIdSignInDataCreator,
                                        ILoggerFactory loggerFactory)
    {
        _openIdSignInDataCreator = openIdSignInDataCreator;
        _logger = loggerFactory.CreateLogger<RefreshOpenIdTokenSideEffect>();
    }

    public async Task<IEvent> ExecuteAsync(SignInInfo signInInfo, IOidcBrowser browser, CancellationToken cancellationToken)
    {
        IEvent result;
        try
        {
            // The option is built from the provider id and directory stored in the sign-in info.
            var openIdSignInOption = new OpenIdSignInOption(string.Empty, signInInfo.OpenIdProviderId, new DirectoryData(signInInfo.Directory));

            var signInData = await _openIdSignInDataCreator.CreateFromAsync(openIdSignInOption, browser, cancellationToken);

            // The cast expects the creator to return token sign-in data; any other subtype throws
            // InvalidCastException, which the general catch logs.
            string token = ((SignInData.TokenSignInData)signInData).Token;

            result = new OpenIdTokenRefreshedEvent(signInInfo, token);
            return result;
        }
        catch (OperationCanceledException)
        {
            // nothing to do
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Error occured while creating OpenId SignInData");
        }

        // Reached after cancellation, which is not logged, or after any logged error.
        result = new OpenIdTokenRefreshedEvent(signInInfo, null);
        return result;
    }
}
