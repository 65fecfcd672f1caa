using System.Xml.Serialization;

using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for what happens when a door is held open. The strings are shared with
    /// DoorForcedBehavior, except for SuppressReaderBuzzerOnAccessGranted.
    /// </summary>
    public class DoorHeldBehavior
    {
        /// <summary>
        /// Undefined
        /// </summary>
        public const string Undefined = "Undefined";

        /// <summary>
        /// Generates a forced trigger
        /// </summary>
        public const string SendEvents = "SendEvents";

        /// <summary>
        /// Suppresses the reader buzzer when the door sensor transitions in the inactive state until the next lock cycle
        /// </summary>
        public const string SuppressReaderBuzzer = "SuppressReaderBuzzer";

        /// <summary>
        /// Suppresses the reader buzzer until the door sensor transitions to the inactive state, or until the next lock cycle
        /// </summary>
        public const string SuppressReaderBuzzerWhenDoorCloses = "SuppressReaderBuzzerWhenDoorCloses";

        /// <summary>
        /// Default
        /// </summary>
        public const string Default = "Default";

        /// <summary>
        /// Holds the five behaviours. Its summaries are the same as the forced-door ones, including
        /// the description "Generates a forced trigger" for SendEvents.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { Undefined, SendEvents, SuppressReaderBuzzer, SuppressReaderBuzzerWhenDoorCloses, Default };
    }
}
