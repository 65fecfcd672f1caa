/*
 * Holds the two alarm distribution mode strings, Simultaneous and Sequential, and a Values list
 * containing both in that order.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class AlarmDistributionMode
    {
        public const string Simultaneous = "Simultaneous";

        public const string Sequential = "Sequential";

        public static List<string> Values { get; private set; } = new List<string> { Simultaneous, Sequential };
    }
}
