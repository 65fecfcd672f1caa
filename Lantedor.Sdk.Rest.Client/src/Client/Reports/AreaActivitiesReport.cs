using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

/// <summary>
/// Area activity report. It adds cardholder and cardholder group filters on top of the access
/// control filters.
/// </summary>
public class AreaActivitiesReport : AccessControlReport, IAreaActivitiesReport
{
    public List<System.Guid> Cardholders { get; protected set; } = [];
    public List<System.Guid> CardholderGroups { get; protected set; } = [];

    /// <summary>
    /// Last activities in areas
    /// </summary>
    public AreaActivitiesReport() : base("v2/reports/AreaActivities")
    {
        // Unlike the alarm and activity trail reports, this report accepts a streamed response.
        SupportStreamedResponse = true;
    }


    /// <param name="client">
    /// The client used to execute the query.
    /// </param>
    /// <param name="token">
    /// Optional, CancellationToken.
    /// When specified the query will fail with a OperationCancelException if cancellation is requested.
    /// </param>
    /// <returns>
    /// The query result.
    /// </returns>
    public async Task<IAccessControlReportResult> QueryAsync(
        Interfaces.ISecurityCenterClient client,
        CancellationToken? token = default)
    {
        // The result is parsed as the shared AccessControlReportResult.
        return await client.QueryAsync<AccessControlReportResult>(this, token);
    }

    internal override void BuildQuery(ref System.Text.StringBuilder query)
    {
        // Base filters go first, then the cardholder filters.
        base.BuildQuery(ref query);
        QueryHelper.BuildElemList(ref query, "Cardholders", Cardholders);
        QueryHelper.BuildElemList(ref query, "CardholderGroups", CardholderGroups);
    }
}
