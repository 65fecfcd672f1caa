using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// Represents a schedule coverage type.
    /// </summary>
    public class CoverageType
    {
        /// <summary>
        /// Indicates that the coverage is atomic.
        /// </summary>
        public const string Atomic = "Atomic";

        /// <summary>
        /// Indicates that the coverage is daily.
        /// </summary>
        public const string Daily = "Daily";

        /// <summary>
        /// Indicates that the coverage is an atomic coverage with fuzzy begin and end boundaries (e.g. civil time DST transition).
        /// </summary>
        public const string FuzzyAtomic = "FuzzyAtomic";

        /// <summary>
        /// Indicates that the coverage is a daily coverage with fuzzy begin and end boundaries (e.g. civil time DST transition).
        /// </summary>
        public const string FuzzyDaily = "FuzzyDaily";

        /// <summary>
        /// Indicates that the coverage is an ordinal.
        /// </summary>
        public const string Ordinal = "Ordinal";

        /// <summary>
        /// Indicates that the coverage is specific.
        /// </summary>
        public const string Specific = "Specific";

        /// <summary>
        /// Indicates that the coverage is twilight.
        /// </summary>
        public const string Twilight = "Twilight";

        /// <summary>
        /// Indicates that the coverage is undefined.
        /// </summary>
        public const string Undefined = "Undefined";

        /// <summary>
        /// Indicates that the coverage is weekly.
        /// </summary>
        public const string Weekly = "Weekly";

        /// <summary>
        /// Holds all nine coverage types, sorted alphabetically rather than by meaning, so
        /// Undefined sits between Twilight and Weekly. FuzzyAtomic and FuzzyDaily differ from
        /// Atomic and Daily only in having fuzzy boundaries, such as around a DST change. Code that
        /// handles Daily must therefore decide separately whether FuzzyDaily gets the same
        /// treatment.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { Atomic, Daily, FuzzyAtomic, FuzzyDaily, Ordinal, Specific, Twilight, Undefined, Weekly };
    }
}
