/*
 * Defines the enforcement type strings SamePosition, BlockFace and District, each equal to its
 * identifier, with Values in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class EnforcementType
    {
        public const string SamePosition = "SamePosition";

        public const string BlockFace = "BlockFace";

        public const string District = "District";

        public static List<string> Values { get; private set; } = new List<string> { SamePosition, BlockFace, District };
    }
}
