using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for what happens when a door is forced. Undefined and Default are separate
    /// values.
    /// </summary>
    public class DoorForcedBehavior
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
        /// Suppresses the reader buzzer on access granted
        /// </summary>
        public const string SuppressReaderBuzzerOnAccessGranted = "SuppressReaderBuzzerOnAccessGranted";

        /// <summary>
        /// Default
        /// </summary>
        public const string Default = "Default";

        /// <summary>
        /// Holds the six behaviours. SuppressReaderBuzzerOnAccessGranted exists only here and not
        /// in DoorHeldBehavior, so a value from this set cannot always be reused for held doors.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { Undefined, SendEvents, SuppressReaderBuzzer, SuppressReaderBuzzerWhenDoorCloses, SuppressReaderBuzzerOnAccessGranted, Default };
    }
}
