using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    
    /// <summary>
    /// Health severity names. Values repeats the three constants as separate literals, so both must
    /// change together. Matching with Values.Contains is case-sensitive.
    /// </summary>
    public  class HealthSeverity
    {
        /// <summary>
        /// Constant Information for HealthSeverity
        /// </summary>
        public const string Information = "Information";

        /// <summary>
        /// Constant Warning for HealthSeverity
        /// </summary>
        public const string Warning = "Warning";

        /// <summary>
        /// Constant Error for HealthSeverity
        /// </summary>
        public const string Error = "Error";


        /// <value>
        /// The <see cref="List{String}" /> value
        /// </value>
        public static List<string> Values { get; private set; } = new List<string>()
        {
            "Information",
            "Warning",
            "Error"
        };
    }

}
