/*
 * Keeps push and VoIP tokens from several providers in preferences, and publishes a registration
 * event whenever a token needs registering. The constructor subscribes to each provider's update
 * event. LoadTokenAsync either republishes a stored token or fetches the provider's current one.
 * Fetched and updated tokens go through UpdateTokenWithKey, which stores the token under the
 * provider's id and publishes only when it changed. UpdateToken separately hands a token to the
 * updater resolved for its context.
 */
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.SecurityCenterMobile.Common.Services.TokenProviders;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;

namespace Lantedor.SecurityCenterMobile.Common.Services;

internal sealed class PushTokenService : IPushNotificationTokenService
{
    private readonly IPreferencesService _preferencesService;
    private readonly IEnumerable<ITokenProvider> _tokenProviders;
    private readonly RegisterPushTokenEvent _registerPushTokenEvent;

    public PushTokenService(IPreferencesService preferencesService, IEnumerable<ITokenProvider> tokenProviders, RegisterPushTokenEvent registerPushTokenEvent)
    {
        _preferencesService = preferencesService;
        _registerPushTokenEvent = registerPushTokenEvent;
        _tokenProviders = tokenProviders;
        foreach (var tokenProvider in _tokenProviders)
        {
            tokenProvider.TokenUpdated += OnTokenUpdated;
        }
    }

    public async Task LoadTokenAsync()
    {
        foreach (var tokenProvider in _tokenProviders)
        {
            // Providers without an id are skipped, because the id is the preference key.
            if (string.IsNullOrEmpty(tokenProvider.Id))
            {
                continue;
            }

            var token = GetStoredToken(tokenProvider.Id);

            if (string.IsNullOrEmpty(token))
            {
                var currentToken = await tokenProvider.GetCurrentTokenAsync();
                UpdateTokenWithKey(tokenProvider.Id, tokenProvider.Context, currentToken);
            }
            else
            {
                // A stored token is published every time LoadTokenAsync runs, even when it has not
                // changed.
                SendRegistrationRequiredEvent(tokenProvider.Context, token);
            }
        }
    }

    public void UpdateToken(TokenContext context, string token)
    {
        // Contexts other than PushNotification and VoIP are ignored.
        switch (context)
        {
            case TokenContext.PushNotification:
                var pushTokenUpdater = InstanceResolver.Resolve<IPushNotificationTokenUpdater>();
                pushTokenUpdater.Update(token);
                break;

            case TokenContext.VoIP:
                var voIPTokenUpdater = InstanceResolver.Resolve<IVoIPTokenUpdater>();
                voIPTokenUpdater.Update(token);
                break;
        }
    }

    private void OnTokenUpdated(TokenUpdateArg tokenUpdateArg)
    {
        UpdateTokenWithKey(tokenUpdateArg.Id, tokenUpdateArg.Context, tokenUpdateArg.Token);
    }

    private void UpdateTokenWithKey(string key, TokenContext context, string token)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        // Null is turned into an empty string before comparing, so a null token matches an absent
        // stored one and nothing is written or published.
        token = SanitizeToken(token);

        var currentToken = GetStoredToken(key);
        if (currentToken == token)
        {
            return;
        }

        // An empty token that differs from the stored one is still saved, which clears it, but
        // SendRegistrationRequiredEvent publishes nothing for it.
        _preferencesService.Set(key, token);

        SendRegistrationRequiredEvent(context, token);
    }

    private string GetStoredToken(string key)
    {
        return SanitizeToken(_preferencesService.Get(key, string.Empty));
    }

    private void SendRegistrationRequiredEvent(TokenContext context, string token)
    {
        if (!string.IsNullOrEmpty(token))
        {
            _registerPushTokenEvent.Publish(new RegisterPushTokenArgs(context, token), false);
        }
    }

    private string SanitizeToken(string token)
    {
        return token ?? string.Empty;
    }
}
