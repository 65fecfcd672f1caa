using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for the field an aggregation works on.
    /// </summary>
    public class AggregationFieldType
    {
        // Native field for Id, Time, Latitude and Longitude

        public const string Id = "Id";

        /// <summary>
        /// Time is valid with every AggregationGrouping value except None.
        /// </summary>
        public const string Time = "Time";

        // Aggregation on the location latitude
        public const string Latitude = "Latitude";

        // Aggregation on the location longitude
        public const string Longitude = "Longitude";

        // Aggregation on any other event argument
        public const string Custom = "Custom";

        /// <summary>
        /// Holds the five field types in declaration order. Custom covers any other event argument.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { Id, Time, Latitude, Longitude, Custom };
    }
}
