/*
 * Push notification contract for unregistering the device, checking whether notifications are
 * enabled and refreshing the handle token. It also has an event that carries notification results.
 */
using Lantedor.Mobile.Core.Notifications;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IPushNotificationService
{
    Task UnregisterDeviceFromPushNotificationsAsync();

    bool AreRemoteNotificationsEnabled();

    Task RefreshPushHandleTokenAsync();

    event EventHandler<INotificationResult> PushNotificationResultReceived;
}
