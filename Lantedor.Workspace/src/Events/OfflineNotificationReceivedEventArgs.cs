using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Notifications;

namespace Lantedor.Workspace.Events;

/// <summary>
/// A notification the user tapped while the app was not running, with what they tapped.
/// </summary>
public sealed class OfflineNotificationReceivedEventArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OfflineNotificationReceivedEventArgs"/> class.
    /// </summary>
    public OfflineNotificationReceivedEventArgs(OfflineNotification offlineNotification, INotificationResult notificationResult)
    {
        OfflineNotification = offlineNotification;
        NotificationResult = notificationResult;
    }

    /// <summary>Gets the notification.</summary>
    public OfflineNotification OfflineNotification { get; }

    /// <summary>Gets what the user did with it.</summary>
    public INotificationResult NotificationResult { get; }
}
