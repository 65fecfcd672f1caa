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
    /// LPR report that allows to get read information based on its ID
    /// </summary>
    public class ReadByIdReport : BaseReport, IReadByIdReport
    {
        /// <summary>
        /// Gets the read unique identifier.
        /// </summary>
        /// <value>
        /// The read unique identifier.
        /// </value>
        public Guid? ReadId { get; set; }

        /// <summary>
        /// Gets the readRetention.
        /// </summary>
        /// <value>
        /// The read Retention time span.
        /// </value>
        public TimeSpan? ReadRetention { get; set; }

        /// <summary>
        /// Gets the retrieveImagesOptions.
        /// </summary>
        /// <value>
        /// The retrieve Images Options xml.
        /// </value>
        public string RetrieveImagesOptions { get; set; }

        /// <summary>
        /// Gets the list that specifies the context to read.
        /// </summary>
        /// <value>
        /// The units, lots, usergroups, sources.
        /// </value>
        public List<Guid> Sources { get; protected set; } = new List<Guid>();


        /// <summary>
        ///  Initializes a new instance of the <see cref="ReadByIdReport"/> class.
        /// </summary>
        public ReadByIdReport() : base("v2/reports/ReadById")
        {
            // Responses for a single read by ID are not streamed, while the filtered Reads report
            // turns streaming on.
            SupportStreamedResponse = false;
        }

        /// <summary>
        /// Executes a LPR report request.
        /// </summary>
        /// <param name="client">The REST client executing the query.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>Returns LPR report based on request result.</returns>
        public async Task<ILprReadReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            // This uses the same LprReadReportResult type as ReadReport, so a lookup by ID is
            // parsed into the same Read records as a filtered search. The token is passed through
            // as given and may be null.
            return await client.QueryAsync<LprReadReportResult>(this, token);
        }

        /// <summary>
        /// Builds the query.
        /// </summary>
        /// <param name="query">The query.</param>
        internal override void BuildQuery(ref StringBuilder query)
        {
            // The base parameters are written first, and the parameters specific to this report
            // are appended after them to the same builder.
            base.BuildQuery(ref query);

            // Parameter names come from nameof, so renaming ReadId, ReadRetention,
            // RetrieveImagesOptions or Sources changes the name sent to the service.
            QueryHelper.BuildNullableElem(ref query, nameof(ReadId), ReadId);
            QueryHelper.BuildNullableElem(ref query, nameof(ReadRetention), ReadRetention);
            QueryHelper.BuildElem(ref query, nameof(RetrieveImagesOptions), RetrieveImagesOptions);
            // Sources starts as an empty list and can only be replaced from inside the class, so
            // callers add their sources to the existing list.
            QueryHelper.BuildElemList(ref query, nameof(Sources), Sources);
        }
    }
}
