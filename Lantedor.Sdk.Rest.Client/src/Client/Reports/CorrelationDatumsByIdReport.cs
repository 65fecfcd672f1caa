using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

/// <summary>
/// A report type which can be used to search and filter datums that match given IDs.
/// </summary>
public class CorrelationDatumsByIdReport : CorrelationQueryBaseReport, ICorrelationDatumsByIdReport
{
    /// <summary>
    /// The ID's of the datums you are looking for.
    /// </summary>
    public List<IDatumKey> Keys { get; protected set; } = new();

    /// <summary>
    /// Lookup of datums by key; responses may arrive streamed.
    /// </summary>
    public CorrelationDatumsByIdReport()
        : base("v2/reports/CorrelationDatumsById")
    {
        SupportStreamedResponse = true;
    }

    public async Task<ICorrelatedDatumReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
    {
        return await client.QueryAsync<CorrelatedDatumReportResult>(this, token);
    }

    internal override void BuildQuery(ref StringBuilder query)
    {
        base.BuildQuery(ref query);
        // Keys are field objects, so each key is written through its fields; an empty list relies
        // on QueryHelper's handling of empty lists.
        QueryHelper.BuildFieldObjectList(ref query, nameof(Keys), Keys);
    }
}
