/*
 * Describes the camera event report for v2/reports/CameraEvents. Callers fill the filter lists and
 * scalar filters, BuildQuery appends them after the inherited parameters, and QueryAsync passes
 * the report to the client, which returns a CameraEventReportResult.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class CameraEventReport : CameraEventsBaseReport, ICameraEventReport
    {
        public string? DescriptionFilter { get; set; }
        /// <summary>
        /// Nullable so that an unset value stays distinct from zero, which is why it goes through
        /// BuildNullableElem rather than BuildElem.
        /// </summary>
        public int? ValueFilter { get; set; }

        /// <summary>
        /// Each filter list starts empty and has a protected setter, so callers add items to the
        /// existing list rather than replacing it.
        /// </summary>
        public List<Guid> Encoders { get; protected set; } = new List<Guid>();
        public List<string> Events { get; protected set; } = new List<string>();
        public List<Guid> MediaTypes { get; protected set; } = new List<Guid>();
        public List<Guid> Origins { get; protected set; } = new List<Guid>();
        /// <summary>
        /// Origin types are sent as integers, unlike the other filter lists, which hold Guids.
        /// </summary>
        public List<int> OriginTypes { get; protected set; } = new List<int>();
        public List<Guid> Usages { get; protected set; } = new List<Guid>();

        public CameraEventReport() : base("v2/reports/CameraEvents")
        {
            SupportStreamedResponse = true;
        }

        public async Task<ICameraEventReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<CameraEventReportResult>(this, token);
        }

        /// <summary>
        /// The final order is: common parameters, Areas, Cameras, Precision, then the event filters
        /// below.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            // Events filters by event type names as strings.
            QueryHelper.BuildElemList(ref query, "Events", Events);
            QueryHelper.BuildElem(ref query, "DescriptionFilter", DescriptionFilter);
            QueryHelper.BuildNullableElem(ref query, "ValueFilter", ValueFilter);
            // The remaining lists follow in this fixed order, and changing the order of these
            // calls changes the query string that is produced.
            QueryHelper.BuildElemList(ref query, "Encoders", Encoders);
            QueryHelper.BuildElemList(ref query, "Usages", Usages);
            QueryHelper.BuildElemList(ref query, "Origins", Origins);
            QueryHelper.BuildElemList(ref query, "MediaTypes", MediaTypes);
            QueryHelper.BuildElemList(ref query, "OriginTypes", OriginTypes);
        }
    }
}
