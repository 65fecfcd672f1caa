/*
 * Defines the hardware detection setting strings None, Enabled and Disabled, each equal to its
 * identifier, and Values in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class CameraApplicationHardwareDetection
    {
        public const string None = "None";

        public const string Enabled = "Enabled";

        public const string Disabled = "Disabled";

        public static List<string> Values { get; private set; } = new List<string> { None, Enabled, Disabled };
    }
}
