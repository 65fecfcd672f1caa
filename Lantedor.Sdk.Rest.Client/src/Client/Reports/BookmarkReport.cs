/*
 * Describes a bookmark report query for the v2/reports/Bookmarks endpoint. It inherits the camera
 * event parameters, adds an optional description filter to the query string, and passes itself to
 * the client's generic QueryAsync, which returns a camera event result.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class BookmarkReport : CameraEventsBaseReport, IBookmarkReport
    {
        public string? DescriptionFilter { get; set; }

        public BookmarkReport() : base("v2/reports/Bookmarks")
        {
            // Streamed responses are allowed for this report, as for camera events.
            SupportStreamedResponse = true;
        }

        public async Task<ICameraEventReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            // Bookmark results are parsed as CameraEventReportResult, sharing the camera event row
            // layout.
            return await client.QueryAsync<CameraEventReportResult>(this, token);
        }

        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
            // Added after the camera parameters and Precision.
            QueryHelper.BuildElem(ref query, "DescriptionFilter", this.DescriptionFilter);
        }
    }
}
