/*
 * Holds the two car position strings, Parallel and Angle45, and a Values list with both in that
 * order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class CarPosition
    {
        public const string Parallel = "Parallel";

        public const string Angle45 = "Angle45";

        public static List<string> Values { get; private set; } = new List<string> { Parallel, Angle45 };
    }
}
