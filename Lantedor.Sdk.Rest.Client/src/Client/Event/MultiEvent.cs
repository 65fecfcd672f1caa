#pragma warning disable 1591

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using System;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using Lantedor.Sdk.Rest.Client.Client.Enumerations;

    /// <summary>
    /// Represents a multi event.
    /// </summary>
    public class MultiEvent : EventBase
    {
        /// <summary>
        /// Gets the events.
        /// </summary>
        public JArray Events
        {
            get
            {
                // The events are kept as a single JSON string and parsed again on every access, so
                // each read returns a new JArray. Changing that array does not change the stored
                // field.
                string eventsValue = GetField("Events");
                // JArray.Parse throws if the stored text is not a JSON array.
                return JArray.Parse(eventsValue);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiEvent" /> class.
        /// </summary>
        public MultiEvent()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiEvent" /> class.
        /// </summary>
        /// <param name="evts">The events.</param>
        public MultiEvent(IEnumerable<EventBase> evts)
        {
            // A bundle always reports the system configuration as its source, with an empty
            // description, and its type is fixed as "MultiEvent".
            SetField("SourceEntity", Guids.SystemConfiguration);
            SetField("SourceEntityDesc", "");
            SetField("SourceEntityType", "SystemConfigurations");
            SetField("EventType", "MultiEvent");
            // The timestamp is the moment the bundle is built, in UTC, not the time of any event
            // inside it.
            SetField("Timestamp", DateTime.UtcNow);
            JArray newEvents = new JArray();

            // Enumerating a null sequence throws. Null entries inside the sequence are skipped, so
            // the stored array holds only real events, in their original order.
            foreach (EventBase evt in evts)
            {
                if (evt != null)
                    newEvents.Add(evt.ToJson(false));
            }

            // The array is stored as text, and the Events property parses that text back.
            SetField("Events", newEvents.ToString());
        }
    }
}
