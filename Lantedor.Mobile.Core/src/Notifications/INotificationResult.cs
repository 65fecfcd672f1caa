namespace Lantedor.Mobile.Core.Notifications
{
    /// <summary>
    /// What became of a notification shown to the user.
    /// </summary>
    public interface INotificationResult
    {
        /// <summary>
        /// Gets what the user did with the notification.
        /// </summary>
        NotificationAction Action { get; }

        /// <summary>
        /// Gets the id of the action the user tapped, or null.
        /// </summary>
        string ClickedAction { get; }

        /// <summary>
        /// Gets the id of the notification.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the data the notification carried, or null.
        /// </summary>
        string Payload { get; }
    }
}
