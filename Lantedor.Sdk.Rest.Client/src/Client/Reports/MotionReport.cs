/*
 * Describes a motion-event report sent to the "v2/reports/Motions" endpoint, adding a motion
 * threshold on top of the shared camera-event filters. QueryAsync passes the report to the client,
 * which returns a CameraEventReportResult.
 */
using System;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using Exception = System.Exception;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public class MotionReport : CameraEventsBaseReport, IMotionReport
{
    public int? MotionThreshold { get; set; }

    public MotionReport() : base("v2/reports/Motions")
    {
        // This report asks for a non-streamed response.
        SupportStreamedResponse = false;
    }

    public async Task<ICameraEventReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = default)
    {
        return await client.QueryAsync<CameraEventReportResult>(this, token);
    }

    internal override void BuildQuery(ref StringBuilder query)
    {
        base.BuildQuery(ref query);

        // Adds MotionThreshold after all the parameters the base class writes.
        QueryHelper.BuildNullableElem(ref query, $"MotionThreshold", MotionThreshold);
    }
}
