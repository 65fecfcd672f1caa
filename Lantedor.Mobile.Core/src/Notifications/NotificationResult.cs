namespace Lantedor.Mobile.Core.Notifications
{
    /// <summary>
    /// <see cref="INotificationResult"/> as the services showing notifications fill it.
    /// </summary>
    public class NotificationResult : INotificationResult
    {
        /// <inheritdoc />
        public NotificationAction Action { get; set; }

        /// <inheritdoc />
        public string ClickedAction { get; set; }

        /// <inheritdoc />
        public int Id { get; set; }

        /// <inheritdoc />
        public string Payload { get; set; }
    }
}
