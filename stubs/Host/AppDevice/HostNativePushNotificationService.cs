// Stands in for the phone and MAUI's Android platform: the push notification service of the phone.
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The user allowed the app's notifications (the host shows them and the pushes it relays); the token is the host's push channel's, when it has one.
/// </summary>
public sealed class HostNativePushNotificationService : INativePushNotificationService
{
    public bool AreRemoteNotificationsEnabled() => true;

    public Task<string> RefreshPushHandleTokenAsync() => Task.FromResult(HostPushChannel.Current?.Token);

    public Task<string> GetCurrentPushHandleTokenAsync() => Task.FromResult(HostPushChannel.Current?.Token);
}
