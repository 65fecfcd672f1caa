/*
 * Builds a request for the v2/reports/AuditTrails endpoint. Callers fill the filter lists and
 * nullable options, then QueryAsync passes the report to the client, which parses the reply into
 * an AuditTrailReportResult.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public class AuditTrailsReport : BaseReport, IAuditTrailsReport
{
    /// <summary>
    /// Starts as an empty list with a protected setter, so callers add items instead of replacing
    /// it.
    /// </summary>
    public List<string> Applications { get; protected set; } = new();

    public List<Guid> Entities { get; protected set; } = new();

    public bool? DeleteEntitiesOnly { get; set; }

    public int? TopResult { get; set; }

    public List<Guid> Users { get; protected set; } = new();

    public AuditTrailsReport()
        : base("v2/reports/AuditTrails")
    {
        // Streaming is off here, unlike the correlation reports, which set it to true.
        SupportStreamedResponse = false;
    }

    public async Task<IAuditTrailReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
    {
        return await client.QueryAsync<AuditTrailReportResult>(this, token);
    }

    internal override void BuildQuery(ref StringBuilder query)
    {
        // The base parameters are written first; these filters follow in the order of the calls
        // below.
        base.BuildQuery(ref query);

        QueryHelper.BuildElemList(ref query, nameof(Entities), Entities);
        QueryHelper.BuildNullableElem(ref query, nameof(TopResult), TopResult);
        QueryHelper.BuildElemList(ref query, nameof(Users), Users);
        QueryHelper.BuildElemList(ref query, nameof(Applications), Applications);
        // Nullable, so leaving it unset keeps the filter distinct from an explicit false.
        QueryHelper.BuildNullableElem(ref query, nameof(DeleteEntitiesOnly), DeleteEntitiesOnly);
    }
}
