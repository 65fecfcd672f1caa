using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for credential types. None is a separate value.
    /// </summary>
    public class CredentialType
    {
        public const string None = "None";

        // Bits composed of UnitId etc.
        public const string UndecodedWiegand = "UndecodedWiegand";

        // HID... Points to RAP.
        public const string Keypad = "Keypad";

        // Special card - asks for a royalty free card number. HID true card numbers start with 1, unique random number is generated
        // Requires a re-programming card data to the new value instead of using the real HID card number.
        public const string CardRequest = "CardRequest";

        // Used with LPR Match decoding algorithm.
        public const string LicensePlate = "LicensePlate";

        /// <summary>
        /// Holds the five types. CardRequest stands for a special card that asks for a generated
        /// card number rather than using the real one. LicensePlate is the type used with LPR match
        /// decoding.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { None, UndecodedWiegand, Keypad, CardRequest, LicensePlate };
    }
}
