/*
 * Contract for checking whether remote notifications are enabled, and for refreshing or reading
 * the native push handle token.
 */
namespace Lantedor.Mobile.Interfaces.Services;
public interface INativePushNotificationService
{
    bool AreRemoteNotificationsEnabled();

    Task<string> RefreshPushHandleTokenAsync();

    Task<string> GetCurrentPushHandleTokenAsync();
}
