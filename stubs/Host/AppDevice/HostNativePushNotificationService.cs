// Stands in for the phone and MAUI's Android platform: the push notification service of the phone.
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The host has no push service: notifications are off and there is no token.
/// </summary>
public sealed class HostNativePushNotificationService : INativePushNotificationService
{
    public bool AreRemoteNotificationsEnabled() => false;

    public Task<string> RefreshPushHandleTokenAsync() => Task.FromResult<string>(null);

    public Task<string> GetCurrentPushHandleTokenAsync() => Task.FromResult<string>(null);
}
