using System;

namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Declares an EventBase deriving class to correspond to a certain REST event
    /// </summary>
    public class EventAttribute : Attribute
    {
        /// <summary>
        /// Must match the event type string the server sends for the event to map to this class.
        /// </summary>
        public string EventType { get; }

        public EventAttribute(string eventType)
        {
            EventType = eventType;
        }
    }
}
