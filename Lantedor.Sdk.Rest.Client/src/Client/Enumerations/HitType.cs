using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    
    /// <summary>
    /// Kinds of licence-plate match as fixed strings. Values repeats each constant as its own
    /// literal, so add or rename entries in both places. Callers that use a const keep its old text
    /// until they are rebuilt.
    /// </summary>
    public  class HitType
    {
        /// <summary>
        /// Constant Hotlist for HitType
        /// </summary>
        public const string Hotlist = "Hotlist";

        /// <summary>
        /// Constant Overtime for HitType
        /// </summary>
        public const string Overtime = "Overtime";

        /// <summary>
        /// Constant Permit for HitType
        /// </summary>
        public const string Permit = "Permit";

        /// <summary>
        /// Constant SharedPermit for HitType
        /// </summary>
        public const string SharedPermit = "SharedPermit";

        /// <summary>
        /// Constant PermitRule for HitType: a hit raised by a permit rule rather than by one permit
        /// </summary>
        public const string PermitRule = "PermitRule";


        /// <value>
        /// The <see cref="List{String}" /> value
        /// </value>
        public static List<string> Values { get; private set; } = new List<string>()
        {
            "Hotlist",
            "Overtime",
            "Permit",
            "SharedPermit",
            "PermitRule"
        };
    }

}
