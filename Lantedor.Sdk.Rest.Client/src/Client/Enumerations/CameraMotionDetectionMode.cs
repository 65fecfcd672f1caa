using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for the camera motion detection mode.
    /// </summary>
    public class CameraMotionDetectionMode
    {
        public const string Unknown = "Unknown";

        public const string LantedorH264Only = "LantedorH264Only";

        public const string Panasonic = "Panasonic";

        /// <summary>
        /// Holds Unknown, LantedorH264Only and Panasonic. Unknown is a valid value here, not a
        /// missing one.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { Unknown, LantedorH264Only, Panasonic };
    }
}
