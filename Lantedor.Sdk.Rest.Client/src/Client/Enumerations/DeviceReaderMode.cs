/*
 * Defines the reader mode strings None, CardAndKeypad, CardOrKeypad and AssuranceProfile, each
 * equal to its identifier, with Values listing them in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class DeviceReaderMode
    {
        public const string None = "None";

        public const string CardAndKeypad = "CardAndKeypad";

        public const string CardOrKeypad = "CardOrKeypad";

        public const string AssuranceProfile = "AssuranceProfile";

        public static List<string> Values { get; private set; } = new List<string> { None, CardAndKeypad, CardOrKeypad, AssuranceProfile };
    }
}
