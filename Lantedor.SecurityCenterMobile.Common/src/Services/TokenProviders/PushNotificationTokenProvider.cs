using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.SecurityCenterMobile.Common.Services.TokenProviders;

/// <summary>
/// Push notification token provider
/// </summary>
internal sealed class PushNotificationTokenProvider : ITokenProvider, IPushNotificationTokenUpdater
{
    private readonly INativePushNotificationService _nativePushNotificationService;

    ///<inheritdoc/>
    public string Id => "{a41d0f1f-085a-4a2c-ab3e-a92bd34507ff}";

    ///<inheritdoc/>
    public TokenContext Context => TokenContext.Push;

    ///<inheritdoc/>
    public event Action<TokenUpdateArg>? TokenUpdated;

    /// <summary>
    /// PushNotificationTokenProvider
    /// </summary>
    /// <param name="nativePushNotificationService">Native push notification service used to get the current push token</param>
    public PushNotificationTokenProvider(INativePushNotificationService nativePushNotificationService)
    {
        _nativePushNotificationService = nativePushNotificationService;
    }

    ///<inheritdoc/>
    public Task<string> GetCurrentTokenAsync()
    {
        // The current token comes from the native service, while Update only raises the event with
        // the token it is given.
        return _nativePushNotificationService.GetCurrentPushHandleTokenAsync();
    }

    ///<inheritdoc/>
    public void Update(string token)
    {
        // Subscribers receive this provider's fixed Id and Push context, which identify which
        // token changed.
        TokenUpdated?.Invoke(new TokenUpdateArg(Id, Context, token));
    }
}
