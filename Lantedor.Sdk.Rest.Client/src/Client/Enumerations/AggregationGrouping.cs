using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for how aggregated rows are grouped. Which grouping is valid depends on the
    /// AggregationFieldType in use.
    /// </summary>
    public class AggregationGrouping
    {
        // Not grouped. Not valid for aggregation on Time field
        public const string None = "None";

        // Group by year. Always valid for aggregation on Time field
        public const string Year = "Year";

        // Group by month. Always valid for aggregation on Time field
        public const string Month = "Month";

        // Group by day. Always valid for aggregation on Time field
        public const string Day = "Day";

        // Group by hour. Always valid for aggregation on Time field
        public const string Hour = "Hour";

        // Group by minute. Always valid for aggregation on Time field
        public const string Minute = "Minute";

        // Group by native field (Guid, double like Latitude and Longitude for aggregation on Id, Latitude and Longitude field.
        // String or any event argument for aggregation on custom field).
        public const string Custom = "Custom";

        // Group by Event type
        public const string DataType = "DataType";

        // Group by Event role
        public const string SourceRole = "SourceRole";

        /// <summary>
        /// Holds all nine groupings. Year to Minute are the groupings valid for Time. Custom groups
        /// by the native value of the field, and DataType and SourceRole group by event type and
        /// event role.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { None, Year, Month, Day, Hour, Minute, Custom, DataType, SourceRole };
    }
}
