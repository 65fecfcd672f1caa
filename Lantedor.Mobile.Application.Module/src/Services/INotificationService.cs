using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Services;

public interface INotificationService
{
    /// <summary>
    /// Reflects the current registration state, not the user preference.
    /// </summary>
    bool ArePushNotificationsEnabled { get; }

    /// <summary>
    /// Enables notifications based on the passed notification flags.
    /// </summary>
    /// <param name="enable">Whether to register or to unregister.</param>
    /// <returns>True if notifications after enabling them.</returns>
    Task<bool> EnableNotificationsAsync(bool enable);

    /// <summary>
    /// Registers device information with the messaging backend and notification provider registration services.
    /// </summary>
    Task RefreshPushHandleTokenAsync();

    /// <summary>
    /// Completely unregisters the device. The device will no longer receive
    /// push notifications.
    /// </summary>
    Task UnregisterFromPushNotificationsAsync();
}
