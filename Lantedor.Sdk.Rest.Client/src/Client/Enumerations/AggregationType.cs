using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for the aggregate function. Only Count is valid for every field type. The
    /// others, apart from CountDistinct, need Latitude, Longitude or a numeric field.
    /// </summary>
    public class AggregationType
    {
        // Number of rows. Valid for all aggregation field type
        public const string Count = "Count";

        // Number of distinct which has the same value
        public const string CountDistinct = "CountDistinct";

        // Valid for aggregation field type of latitude, longitude and numeric value
        public const string Average = "Average";

        // Valid for aggregation field type of latitude, longitude and numeric value
        public const string Maximum = "Maximum";

        // Valid for aggregation field type of latitude, longitude and numeric value
        public const string Minimum = "Minimum";

        // Valid for aggregation field type of latitude, longitude and numeric value
        public const string StandardDeviation = "StandardDeviation";

        // Valid for aggregation field type of latitude, longitude and numeric value
        public const string Sum = "Sum";

        // Valid for aggregation field type of latitude, longitude and numeric value
        public const string Variance = "Variance";

        // Valid for aggregation field type of latitude, longitude and numeric value
        public const string Median = "Median";

        /// <summary>
        /// Holds the nine aggregation types in declaration order. A caller that checks membership
        /// here still has to check the field type separately, because this list does not record
        /// which type each one needs.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { Count, CountDistinct, Average, Maximum, Minimum, StandardDeviation, Sum, Variance, Median };
    }
}
