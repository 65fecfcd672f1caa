namespace Lantedor.Mobile.Core.Notifications
{
    /// <summary>
    /// Shows notifications in the phone's notification area. The platform head provides it.
    /// </summary>
    public interface ILocalNotificationService
    {
        /// <summary>
        /// Shows a notification; the task completes with what the user did with it.
        /// </summary>
        Task<INotificationResult> NotifyAsync(NotificationOptions options);

        /// <summary>
        /// Removes every notification of the application from the notification area.
        /// </summary>
        void CancelAllDelivered();
    }
}
