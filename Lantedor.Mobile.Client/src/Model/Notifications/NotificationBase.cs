using System;

namespace Lantedor.Mobile.Client.Model.Notifications
{
    /// <summary>
    /// Represents the notification for an event
    /// </summary>
    public abstract class NotificationBase
    {
        #region Public Properties

        /// <summary>
        /// Unique Identifier of the notification
        /// </summary>
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }
                
        /// <summary>
        /// Version
        /// </summary>
        public Version Version { get; set; } = new Version(1, 0, 0, 0);

        /// <summary>
        /// Directory identifier
        /// </summary>
        public Guid DirectoryId { get; set; }

        /// <summary>
        /// TimeStamp of the notification
        /// </summary>
        public DateTime Timestamp { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor for deserializers. Version still defaults to 1.0.0.0.
        /// </summary>
        protected NotificationBase()
        {
        }

        protected NotificationBase(
            Guid uniqueId, 
            Guid directoryId,
            string title,            
            string message,            
            DateTime timestamp)
        {
            UniqueId = uniqueId;
            DirectoryId = directoryId;
            Title = title;
            Message = message;
            Timestamp = timestamp;
        }

        #endregion
    }
}
