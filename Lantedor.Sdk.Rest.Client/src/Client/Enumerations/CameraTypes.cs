using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for camera types. None is a value in its own right.
    /// </summary>
    public class CameraTypes
    {
        /// <summary>
        /// None
        /// </summary>
        public const string None = "None";

        /// <summary>
        /// Pan/tilt/zoom (Ptz) camera
        /// </summary>
        public const string PTZCamera = "PTZCamera";

        /// <summary>
        /// Virtual camera
        /// </summary>
        public const string VirtualCamera = "VirtualCamera";

        /// <summary>
        /// Ptz virtual camera
        /// </summary>
        public const string PTZVirtualCamera = "PTZVirtualCamera";

        /// <summary>
        /// Sequence
        /// </summary>
        public const string Sequence = "Sequence";

        /// <summary>
        /// Ghost camera
        /// </summary>
        public const string GhostCamera = "GhostCamera";

        /// <summary>
        /// Panoramic camera
        /// </summary>
        public const string PanoramicCamera = "PanoramicCamera";

        /// <summary>
        /// A mobile camera
        /// </summary>
        public const string WearableCamera = "WearableCamera";

        /// <summary>
        /// Holds all eight camera types. PTZ-capable types include both PTZCamera and
        /// PTZVirtualCamera, so a test for PTZ must accept both values. WearableCamera is the value
        /// used for the mobile camera.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { None, PTZCamera, VirtualCamera, PTZVirtualCamera, Sequence, GhostCamera, PanoramicCamera, WearableCamera };
    }
}
