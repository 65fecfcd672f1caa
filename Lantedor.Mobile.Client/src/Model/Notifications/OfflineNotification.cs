using System;

namespace Lantedor.Mobile.Client.Model.Notifications
{
    /// <summary>
    /// Represents an offline notification that was generated to enroll an user in push Notification
    /// </summary>
    public class OfflineNotification : Notification
    {
        #region Public Properties

        /// <summary>
        /// Badge count to display in local notifications
        /// </summary>
        public int BadgeCount { get; set; }

        #endregion
        
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="OfflineNotification"/>.
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <param name="directoryId"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="sourceEntity"></param>
        /// <param name="payloadType"></param>
        /// <param name="payload"></param>
        /// <param name="timestamp"></param>
        /// <param name="badgeCount"></param>
        public OfflineNotification(Guid uniqueId, Guid directoryId, string title, string message,
            Guid sourceEntity, string payloadType, string payload,
            DateTime timestamp, int badgeCount)
            : base(uniqueId, directoryId, title, message, sourceEntity,
                false, payloadType, payload, timestamp)
        {
            // Offline notifications are always built unread, since the base call passes false for
            // isRead, and they carry their own badge count for local display.
            BadgeCount = badgeCount;
        }
        #endregion
    }
}
