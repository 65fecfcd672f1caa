/*
 * Loads the push notification token and updates it for a given token context.
 */
using Lantedor.Mobile.Core.Events;

namespace Lantedor.SecurityCenterMobile.Common.Services;

public interface IPushNotificationTokenService
{
    Task LoadTokenAsync();

    void UpdateToken(TokenContext context, string token);
}
