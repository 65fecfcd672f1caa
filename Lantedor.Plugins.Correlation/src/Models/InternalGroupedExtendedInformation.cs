using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Plugins.Correlation.Models
{
    /// <summary>
    ///     A list of extended information responses grouped under the datum they belong to.
    /// </summary>
    internal class
        InternalGroupedExtendedInformation : List<ExtendedInformationQueryResponse>, IGrouping<CorrelatedDatum, ExtendedInformationQueryResponse>
    {
        /// <summary>
        /// The group's own Key is the datum, and the base List holds the responses for that datum.
        /// </summary>
        public CorrelatedDatum Key { get; set; }
    }
}
