using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    /// <summary>
    /// LPR report that allows to get information about reads and hits
    /// </summary>
    public class ReadReport : BaseReport, IReadReport
    {
        /// <summary>
        /// Gets the rule to find those reads for.
        /// </summary>
        public List<Guid> Rules { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Gets the option to sort reads from the oldest to the newest.
        /// </summary>
        public bool? OrderResultByTimestampAscending { get; set; }

        /// <summary>
        /// Gets the option to find hits (true) or reads (false).
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is hit; otherwise, <c>false</c>.
        /// </value>
        public bool? IsHit { get; set; }

        /// <summary>
        /// Gets the option to filter protected reads.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is protected; otherwise, <c>false</c>.
        /// </value>
        public bool? IsProtected { get; set; }

        /// <summary>
        /// Gets the option to search license plates in a partial way.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [partial match plates]; otherwise, <c>false</c>.
        /// </value>
        public bool? PartialMatchPlates { get; set; }

        /// <summary>
        /// Gets the filter to find reads by plates.
        /// </summary>
        /// <value>
        /// The plates.
        /// </value>
        public List<string> Plates { get; protected set; } = new List<string>();

        /// <summary>
        /// Gets the option to retrieve LPR and context images.
        /// </summary>
        /// <value>
        /// The retrieve images options.
        /// </value>
        public string RetrieveImagesOptions { get; set; }

        /// <summary>
        /// Gets the units involved in the search.
        /// </summary>
        /// <value>
        /// The units.
        /// </value>
        public List<Guid> Units { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Gets the list that specifies the context to read.
        /// </summary>
        /// <value>
        /// The units, lots, usergroups, sources.
        /// </value>
        public List<Guid> Sources { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Gets the read unique identifiers.
        /// </summary>
        /// <value>
        /// The read unique identifiers.
        /// </value>
        public List<Guid> ReadIds { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Gets the users involved in the search.
        /// </summary>
        /// <value>
        /// The users.
        /// </value>
        public List<Guid> Users { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Gets the user groups involved in the search.
        /// </summary>
        /// <value>
        /// The user groups.
        /// </value>
        public List<Guid> Usergroups { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadReport"/> class.
        /// </summary>
        public ReadReport() : base("v2/reports/Reads")
        {
            // Streaming is enabled for this report, unlike ReadByIdReport, because a filtered
            // search can return many rows.
            SupportStreamedResponse = true;
        }

        /// <summary>
        /// Executes a LPR report request.
        /// </summary>
        /// <param name="client">The REST client executing the query.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>Returns LPR report based on request result.</returns>
        public async Task<ILprReadReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            // The result type is LprReadReportResult even when IsHit asks for hits, so hits found
            // here come back as Read records, not as LprHitReportResult.Hit records.
            return await client.QueryAsync<LprReadReportResult>(this, token);
        }

        /// <summary>
        /// Builds the query.
        /// </summary>
        /// <param name="query">The query.</param>
        internal override void BuildQuery(ref StringBuilder query)
        {
            // The base parameters go first, and the filters for this report are appended after
            // them in the order below.
            base.BuildQuery(ref query);

            // Each parameter name is taken from the property name through nameof, so renaming a
            // property changes what the service receives. The list properties start empty and can
            // only be replaced inside the class, so callers fill them in place.
            QueryHelper.BuildElemList(ref query, nameof(Rules), Rules);
            // The tri-state filters use bool?, which lets a caller leave a filter unset instead of
            // forcing it to true or false. The three states are passed to BuildNullableElem
            // unchanged.
            QueryHelper.BuildNullableElem(ref query, nameof(OrderResultByTimestampAscending), OrderResultByTimestampAscending);
            QueryHelper.BuildNullableElem(ref query, nameof(IsHit), IsHit);
            QueryHelper.BuildNullableElem(ref query, nameof(IsProtected), IsProtected);
            QueryHelper.BuildNullableElem(ref query, nameof(PartialMatchPlates), PartialMatchPlates);
            // The Plates entries are sent as given. Whether they must match exactly or partly is
            // governed by the PartialMatchPlates flag set above.
            QueryHelper.BuildElemList(ref query, nameof(Plates), Plates);
            QueryHelper.BuildElem(ref query, nameof(RetrieveImagesOptions), RetrieveImagesOptions);
            QueryHelper.BuildElemList(ref query, nameof(Units), Units);
            QueryHelper.BuildElemList(ref query, nameof(Sources), Sources);
            QueryHelper.BuildElemList(ref query, nameof(ReadIds), ReadIds);
            QueryHelper.BuildElemList(ref query, nameof(Users), Users);
            QueryHelper.BuildElemList(ref query, nameof(Usergroups), Usergroups);
        }
    }
}
