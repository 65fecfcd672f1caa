using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Hit report filter; empty lists and null flags do not restrict results.
    /// </summary>
    public interface IHitReport : IBaseReport
    {
        List<Guid> HitRules { get; }

        List<string> HitTypes { get; }

        List<string> HitUserActions { get; }

        /// <summary>
        /// Null leaves post-matched state out of the filter.
        /// </summary>
        bool? IsPostMatched { get; set; }

        bool? IsProtected { get; set; }

        List<Helpers.IFieldObject> MetaFields { get; }

        /// <summary>
        /// Flag used to get the results sorted by Timestamp in ascending order on the server side.
        /// </summary>
        bool? OrderResultByTimestampAscending { get; set; }

        /// <summary>
        /// Whether to allow matching a part of the English plate.
        /// If set to 'true' parameters Plates will be use as wildcards to match.
        /// If set to 'false' partial matches will not be allowed and empty result is returned.
        /// </summary>
        bool? PartialMatchPlates { get; set; }

        /// <summary>
        /// Plates matched exactly, or as patterns when PartialMatchPlates is true.
        /// </summary>
        List<string> Plates { get; }

        List<Guid> ReadIds { get; }

        List<string> RejectReasons { get; }

        /// <summary>
        /// Chooses which images come back with each hit.
        /// </summary>
        string RetrieveImagesOptions { get; set; }

        List<Guid> Sources { get; }

        List<Guid> Units { get; }

        List<Guid> Usergroups { get; }

        List<Guid> Users { get; }
    }
}
