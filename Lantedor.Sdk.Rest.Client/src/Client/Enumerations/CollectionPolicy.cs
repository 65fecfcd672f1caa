/*
 * Defines the collection policy strings Anonymous, Off and On, each equal to its identifier, with
 * Values listing them in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class CollectionPolicy
    {
        public const string Anonymous = "Anonymous";

        public const string Off = "Off";

        public const string On = "On";

        public static List<string> Values { get; private set; } = new List<string> { Anonymous, Off, On };
    }
}
