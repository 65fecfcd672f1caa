/*
 * Describes an activity-trail query against the v2/reports/ActivityTrails endpoint. Callers fill
 * the filter lists and the optional values, and QueryAsync hands the report to the client.
 * BuildQuery writes the base parameters followed by these filters into the query text, and the
 * response is parsed as an ActivityTrailReportResult.
 */
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public class ActivityTrailsReport : BaseReport, IActivityTrailsReport
{
    /// <summary>
    /// The filter lists start empty and have protected setters, so callers add entries to them
    /// rather than assign new lists.
    /// </summary>
    public List<string> Applications { get; protected set; } = [];
    public List<System.Guid> ImpactedEntities { get; protected set; } = [];
    public List<System.Guid> ImpactedEntitiesSecondary { get; protected set; } = [];
    public System.Guid? Instigator { get; set; }
    public System.Collections.Generic.List<System.Guid> InitiatorEntities { get; protected set; } = [];
    public int? TopResult { get; set; }

    /// <summary>
    /// The constructor body runs after the BaseReport constructor, so this assignment overrides any
    /// SupportStreamedResponse value set there.
    /// </summary>
    public ActivityTrailsReport() : base("v2/reports/ActivityTrails")
    {
        SupportStreamedResponse = false;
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
    public async Task<IActivityTrailReportResult> QueryAsync(
        Interfaces.ISecurityCenterClient client,
        CancellationToken? token = default)
    {
        // The type argument makes ActivityTrailReportResult the parse target, and the result is
        // returned through the IActivityTrailReportResult interface.
        return await client.QueryAsync<ActivityTrailReportResult>(this, token);
    }

    internal override void BuildQuery(ref System.Text.StringBuilder query)
    {
        // The base parameters are written first, so the filters below follow them in the query
        // text. Lists go through BuildElemList and the nullable values through BuildNullableElem.
        base.BuildQuery(ref query);

        QueryHelper.BuildElemList(ref query, "ImpactedEntities", ImpactedEntities);
        QueryHelper.BuildElemList(ref query, "ImpactedEntitiesSecondary", ImpactedEntitiesSecondary);
        QueryHelper.BuildNullableElem(ref query, "Instigator", Instigator);
        QueryHelper.BuildNullableElem(ref query, "TopResult", TopResult);
        QueryHelper.BuildElemList(ref query, "InitiatorEntities", InitiatorEntities);
        QueryHelper.BuildElemList(ref query, "Applications", Applications);
    }
}
