using System;

namespace Lantedor.Mobile.Client.Model.Notifications
{
    /// <summary>
    /// Notification representation linked to user
    /// </summary>
    public class UserNotification : Notification
    {
        #region Public properties

        /// <summary>
        /// Owner of this copy of the notification.
        /// </summary>
        public Guid UserId { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Init the user notification properties
        /// </summary>
        /// <param name="userId">User identification</param>
        /// <param name="notification">Notification to be linked to user</param>
        public UserNotification(Guid userId, Notification notification) : base(notification.UniqueId, notification.DirectoryId, notification.Title, notification.Message, notification.SourceEntity, notification.IsRead, notification.PayloadType, notification.Payload, notification.Timestamp)
        {
            // The base constructor takes no IsInMailbox argument, so it is copied here. Without
            // this line it would reset to the default true. Alternative action ids are not copied.
            IsInMailbox = notification.IsInMailbox;
            UserId = userId;
        }

        #endregion
    }
}
