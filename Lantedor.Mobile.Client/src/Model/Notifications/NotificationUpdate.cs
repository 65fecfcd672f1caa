using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Client.Model.Notifications
{
    /// <summary>
    /// Class to mark update a notification to read or unread
    /// </summary>
    public class NotificationUpdate
    {
        #region constructors

        /// <summary>
        /// Init a <see cref="NotificationUpdate"/>
        /// </summary>
        /// <param name="uniqueId">Notification id sent by server</param>
        /// <param name="read">Notification status</param>
        public NotificationUpdate(Guid uniqueId, bool read)
        {
            // Only the id and read flag are sent, so the server must find the notification by
            // UniqueId.
            UniqueId = uniqueId;
            Read = read;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Represent unique notification sent by the server.
        /// </summary>
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Represents status sent from the client.
        /// </summary>
        public bool Read { get; set; }
        
        #endregion
    }
}
