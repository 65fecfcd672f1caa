/*
 * Supplies the encryption type strings None, SRTP_InTransit and SRTP_InTransit_AtRest, along with
 * Values listing them in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;
namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// Represents values of media encryption types.
    /// </summary>
    public class EncryptionType
    {
        public const string None = "None";

        public const string SRTP_InTransit = "SRTP_InTransit";

        /// <summary>
        /// The text keeps the underscores, so a comparison must use exactly SRTP_InTransit_AtRest.
        /// </summary>
        public const string SRTP_InTransit_AtRest = "SRTP_InTransit_AtRest";

        public static List<string> Values { get; private set; } = new List<string> { None, SRTP_InTransit, SRTP_InTransit_AtRest };
    }
}
