using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Client.Model.Notifications
{
    /// <summary>
    /// Represents a notification for an event
    /// </summary>
    public class Notification : NotificationBase
    {
        #region Private members

        /// <summary>
        /// Mutated only through AddAlternativeActionId. Being a set, duplicate ids are ignored.
        /// </summary>
        private HashSet<Guid> _alternativeActionIds = new HashSet<Guid>();

        #endregion

        #region Public Properties
        /// <summary>
        /// Defaults to true, so notifications are shown in the mailbox unless a caller clears the
        /// flag.
        /// </summary>
        public bool IsInMailbox { get; set; } = true;

        /// <summary>
        /// A set of alternative action.
        /// <para/>
        /// These ids will be used to check if a message with the same notification unique id has been read.  
        /// If a message is read an other identical notification with the same action id or on alternate action id will be ignored and vice versa. 
        /// <para/>
        /// These action id is used only to check if a notification has been read, you still need to use the same notification unique id
        /// </summary>
        public ISet<Guid> AlternativeActionIds => new HashSet<Guid>(_alternativeActionIds);

        /// <summary>
        /// Source Entity
        /// </summary>
        public Guid SourceEntity { get; set; }

        /// <summary>
        /// Read state
        /// </summary>
        public bool IsRead { get; set; }

        /// <summary>
        /// PayloadType
        /// </summary>
        public string PayloadType { get; set; }

        /// <summary>
        /// Payload
        /// </summary>
        public string Payload { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializing a base Notification class
        /// </summary>
        public Notification()
        {
        }

        /// <summary>
        /// Create a <see cref="Notification"/>
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <param name="directoryId"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="sourceEntity"></param>
        /// <param name="isRead"></param>
        /// <param name="payloadType"></param>
        /// <param name="payload"></param>
        /// <param name="timestamp"></param>
        public Notification(Guid uniqueId, Guid directoryId, string title, string message, Guid sourceEntity,
            bool isRead, string payloadType, string payload,
            DateTime timestamp) : base(uniqueId, directoryId, title, message, timestamp)
        {
            SourceEntity = sourceEntity;
            IsRead = isRead;
            PayloadType = payloadType;
            Payload = payload;
        }
        #endregion

        /// <summary>
        /// Registers an extra action id counted as the same message when checking read state.
        /// Adding an existing id has no effect.
        /// </summary>
        public void AddAlternativeActionId(Guid alternativeActionId)
        {
            _alternativeActionIds.Add(alternativeActionId);
        }
    }
}
