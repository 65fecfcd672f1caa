/*
 * Queries video sequences for the selected cameras and areas. It marks itself as streaming
 * capable, so EnableStreamedResponse can be set to true without throwing NotSupportedException.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class VideoSequenceReport : CameraReport, IVideoSequenceReport
    {
        public int? Precision { get; set; }
        public bool? ScanDaysOnly { get; set; }

        public VideoSequenceReport() : base("v2/reports/VideoSequences")
        {
            SupportStreamedResponse = true;
        }

        /// <summary>
        /// The type argument tells the client to parse the response as CameraSequenceReportResult.
        /// </summary>
        public async Task<ICameraSequenceReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<CameraSequenceReportResult>(this, token);
        }

        /// <summary>
        /// ScanDaysOnly and Precision are appended after the shared and camera parameters.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            QueryHelper.BuildNullableElem(ref query, "ScanDaysOnly", ScanDaysOnly);
            QueryHelper.BuildNullableElem(ref query, "Precision", Precision);
        }
    }
}
