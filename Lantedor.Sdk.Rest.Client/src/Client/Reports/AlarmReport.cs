/*
 * Describes an alarm-instance query against v2/reports/Alarms. Callers set filters such as the
 * trigger, acknowledgement and investigation time windows, priority bounds, instance ids, states,
 * entities and reasons, then call QueryAsync, which hands the report to the client. BuildQuery
 * writes the BaseReport parameters and then each filter in a fixed order, and the response is
 * parsed as AlarmReportResult.
 */
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public class AlarmReport : BaseReport, IAlarmReport
{
    /// <summary>
    /// Each time window is a Start/End pair of nullable DateTime values, and BuildNullableElem
    /// writes each one as its own parameter. Nothing here checks that a start comes before its end.
    /// </summary>
    public System.DateTime? AcknowledgeTimeEnd { get; set; }
    public System.DateTime? AcknowledgeTimeStart { get; set; }
    /// <summary>
    /// The list filters start empty and have protected setters, so callers add to them instead of
    /// replacing them.
    /// </summary>
    public List<System.Guid> AckBy { get; protected set; } = [];
    public List<string> AcknowledgeReasons { get; protected set; } = [];
    public List<System.Guid> Alarms { get; protected set; } = [];
    /// <summary>
    /// DynamicContext and DynamicContextSearchMode are plain strings, and they are written with
    /// BuildElem rather than BuildNullableElem.
    /// </summary>
    public string DynamicContext { get; set; }
    public string DynamicContextSearchMode { get; set; }
    /// <summary>
    /// InstanceId and ExternalInstanceID are separate optional filters, each written under its own
    /// parameter name.
    /// </summary>
    public int? ExternalInstanceID { get; set; }
    public int? InstanceId { get; set; }
    public System.Collections.Generic.List<int> IgnoredInstanceIDs { get; protected set; } = [];
    public System.DateTime? InvestigatedTimeEnd { get; set; }
    public System.DateTime? InvestigatedTimeStart { get; set; }
    /// <summary>
    /// PriorityMin and PriorityMax are independent optional bounds. No check here keeps the minimum
    /// at or below the maximum.
    /// </summary>
    public int? PriorityMax { get; set; }
    public int? PriorityMin { get; set; }
    public List<string> States { get; protected set; } = [];
    public System.DateTime? TriggerTimeEnd { get; set; }
    public System.DateTime? TriggerTimeStart { get; set; }
    public List<int> TriggerCustomEvents { get; protected set; } = [];
    public List<System.Guid> TriggerEntities { get; protected set; } = [];
    public List<string> TriggerEvents { get; protected set; } = [];
    public List<System.Guid> InvestigatedBy { get; protected set; } = [];

    /// <summary>
    /// Report that returns the details about alarm instances
    /// </summary>
    public AlarmReport() : base("v2/reports/Alarms")
    {
        // Set in the body, so it takes effect after the BaseReport constructor has run.
        SupportStreamedResponse = false;
    }

    /// <summary>
    /// Executes an AlarmReport query.
    /// </summary>
    /// <param name="client">
    /// The client used to execute the query.
    /// </param>
    /// <param name="token">
    /// Optional, CancellationToken.
    /// When specified the query will fail with a OperationCancelException if cancellation is requested.
    /// </param>
    /// <returns>
    /// The AlarmReport query result.
    /// </returns>
    public async Task<Interfaces.IAlarmReportResult> QueryAsync(
        Interfaces.ISecurityCenterClient client,
        CancellationToken? token = default)
    {
        // The type argument selects AlarmReportResult as the parse target, which is returned
        // through IAlarmReportResult. The optional token is passed through unchanged.
        return await client.QueryAsync<AlarmReportResult>(this, token);
    }

    internal override void BuildQuery(ref System.Text.StringBuilder query)
    {
        // The base parameters go first, and the filters follow in the order below, which is their
        // order in the query text. Parameter names are literal strings, so renaming a property
        // does not change its name in the query.
        base.BuildQuery(ref query);

        QueryHelper.BuildNullableElem(ref query, "InstanceId", InstanceId);
        QueryHelper.BuildNullableElem(ref query, "ExternalInstanceID", ExternalInstanceID);

        QueryHelper.BuildElemList(ref query, "States", States);
        QueryHelper.BuildElemList(ref query, "IgnoredInstanceIDs", IgnoredInstanceIDs);
        QueryHelper.BuildElemList(ref query, "Alarms", Alarms);
        QueryHelper.BuildElemList(ref query, "TriggerEvents", TriggerEvents);
        QueryHelper.BuildElemList(ref query, "TriggerCustomEvents", TriggerCustomEvents);

        QueryHelper.BuildNullableElem(ref query, "AcknowledgeTimeStart", AcknowledgeTimeStart);
        QueryHelper.BuildNullableElem(ref query, "AcknowledgeTimeEnd", AcknowledgeTimeEnd);
        QueryHelper.BuildNullableElem(ref query, "TriggerTimeStart", TriggerTimeStart);
        QueryHelper.BuildNullableElem(ref query, "TriggerTimeEnd", TriggerTimeEnd);

        QueryHelper.BuildElemList(ref query, "AckBy", AckBy);
        QueryHelper.BuildElemList(ref query, "TriggerEntities", TriggerEntities);
        QueryHelper.BuildElemList(ref query, "AcknowledgeReasons", AcknowledgeReasons);

        QueryHelper.BuildNullableElem(ref query, "InvestigatedTimeStart", InvestigatedTimeStart);
        QueryHelper.BuildNullableElem(ref query, "InvestigatedTimeEnd", InvestigatedTimeEnd);
        QueryHelper.BuildElem(ref query, "DynamicContext", DynamicContext);
        QueryHelper.BuildElem(ref query, "DynamicContextSearchMode", DynamicContextSearchMode);
        QueryHelper.BuildNullableElem(ref query, "PriorityMin", PriorityMin);
        QueryHelper.BuildNullableElem(ref query, "PriorityMax", PriorityMax);
        QueryHelper.BuildElemList(ref query, "InvestigatedBy", InvestigatedBy);
    }
}
