namespace Lantedor.Mobile.Core.Notifications
{
    /// <summary>
    /// What became of a notification shown to the user.
    /// </summary>
    public enum NotificationAction
    {
        /// <summary>
        /// Nothing applies: the notification was not shown.
        /// </summary>
        NotApplicable,

        /// <summary>
        /// The user tapped the notification.
        /// </summary>
        Clicked,

        /// <summary>
        /// The user tapped one of the notification's actions; <see cref="INotificationResult.ClickedAction"/>
        /// tells which.
        /// </summary>
        InAppAction,

        /// <summary>
        /// The user dismissed the notification.
        /// </summary>
        Dismissed,

        /// <summary>
        /// The notification went away by itself.
        /// </summary>
        Timeout,

        /// <summary>
        /// The application was hidden while the notification was shown.
        /// </summary>
        ApplicationHidden,

        /// <summary>
        /// The notification could not be shown.
        /// </summary>
        Failed,
    }
}
