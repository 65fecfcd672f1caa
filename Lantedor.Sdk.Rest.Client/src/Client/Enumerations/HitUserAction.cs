using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    
    /// <summary>
    /// Actions an officer can record on a match. None is an ordinary member of Values, not a null
    /// or empty value. Values repeats each constant as its own literal, so both must be edited
    /// together, and Contains checks them case-sensitively.
    /// </summary>
    public  class HitUserAction
    {
        /// <summary>
        /// Constant Accepted for HitUserAction
        /// </summary>
        public const string Accepted = "Accepted";

        /// <summary>
        /// Constant Enforced for HitUserAction
        /// </summary>
        public const string Enforced = "Enforced";

        /// <summary>
        /// Constant None for HitUserAction
        /// </summary>
        public const string None = "None";

        /// <summary>
        /// Constant NotEnforced for HitUserAction
        /// </summary>
        public const string NotEnforced = "NotEnforced";

        /// <summary>
        /// Constant Rejected for HitUserAction
        /// </summary>
        public const string Rejected = "Rejected";


        /// <value>
        /// The <see cref="List{String}" /> value
        /// </value>
        public static List<string> Values { get; private set; } = new List<string>()
        {
            "Accepted",
            "Enforced",
            "None",
            "NotEnforced",
            "Rejected"
        };
    }

}
