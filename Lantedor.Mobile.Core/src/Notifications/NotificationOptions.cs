namespace Lantedor.Mobile.Core.Notifications
{
    /// <summary>
    /// What a local notification shows and how the user may act on it.
    /// </summary>
    public class NotificationOptions
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the text under the title.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets whether tapping the notification reports <see cref="NotificationAction.Clicked"/>.
        /// </summary>
        public bool IsClickable { get; set; }

        /// <summary>
        /// Gets or sets whether the notification can still be tapped from the phone's notification
        /// list after it left the screen.
        /// </summary>
        public bool AllowTapInNotificationCenter { get; set; }

        /// <summary>
        /// Gets or sets the data of the push message the notification shows, if any.
        /// </summary>
        public IDictionary<string, string> NotificationData { get; set; }
    }
}
