using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

/// <summary>
/// Report that allows searching for datum aggregations that match given parameters.
/// </summary>
public class CorrelationAggregateReport : CorrelationQueryBaseReport, ICorrelationAggregateReport
{
    /// <summary>
    /// The aggregation field type to return.
    /// </summary>
    public string AggregationFieldType { get; set; }

    /// <summary>
    /// The aggregation group to return.
    /// </summary>
    public string AggregationGroup { get; set; }

    /// <summary>
    /// The type of aggregation done.
    /// </summary>
    public string AggregationType { get; set; }

    /// <summary>
    /// The optional search center of your query.
    /// </summary>
    public ICoordinate CenterPoint { get; set; }

    /// <summary>
    /// The optional value to provide when you select 'Custom' as the aggregation field type or group of the query.
    /// </summary>
    public string CustomAggregationField { get; set; }

    /// <summary>
    /// The optional value to provide when you select 'Custom' as the aggregation field type or group of the query
    /// </summary>
    public string CustomAggregationGroup { get; set; }

    /// <summary>
    /// The radius in meters around the latitude & longitude where the search is made.
    /// </summary>
    public double? Radius { get; set; }

    /// <summary>
    /// The timestamp used as the midpoint of your search.
    /// </summary>
    public DateTime? ReferenceTimeUtc { get; set; }

    /// <summary>
    /// The time window around search reference time.
    /// Represents a search interval (between ReferenceTimeUtc - TimeWindow/2 and ReferenceTimeUtc + TimeWindow/2).
    /// </summary>
    public TimeSpan? TimeWindow { get; set; }

    /// <summary>
    /// The key-value pairs that are optional filters of your query.
    /// </summary>
    public List<ICorrelationSearchParameter> AdditionalParameters { get; protected set; } = new();

    /// <summary>
    /// The data types of the CSF to filter the aggregation.
    /// </summary>
    public List<Guid> DataTypes { get; protected set; } = new();

    /// <summary>
    /// Correlation aggregate report; responses may arrive streamed.
    /// </summary>
    public CorrelationAggregateReport()
        : base("v2/reports/CorrelationAggregate")
    {
        SupportStreamedResponse = true;
    }

    public async Task<ICorrelatedDatumReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
    {
        return await client.QueryAsync<CorrelatedDatumReportResult>(this, token);
    }

    /// <summary>
    /// Base parameters come first, then the aggregation settings, the spatial and time filters, and
    /// the list filters.
    /// </summary>
    internal override void BuildQuery(ref StringBuilder query)
    {
        base.BuildQuery(ref query);

        QueryHelper.BuildElem(ref query, nameof(AggregationFieldType), AggregationFieldType);
        QueryHelper.BuildElem(ref query, nameof(AggregationGroup), AggregationGroup);
        QueryHelper.BuildElem(ref query, nameof(AggregationType), AggregationType);
        // The custom field and group go with a 'Custom' aggregation field type or group, but they
        // are written whenever they are set.
        QueryHelper.BuildElem(ref query, nameof(CustomAggregationField), CustomAggregationField);
        QueryHelper.BuildElem(ref query, nameof(CustomAggregationGroup), CustomAggregationGroup);
        // CenterPoint is a field object, so it is serialised through its fields rather than as a
        // plain value.
        QueryHelper.BuildFieldObjectElem(ref query, nameof(CenterPoint), CenterPoint);
        QueryHelper.BuildNullableElem(ref query, nameof(ReferenceTimeUtc), ReferenceTimeUtc);
        QueryHelper.BuildNullableElem(ref query, nameof(Radius), Radius);
        // TimeWindow is centred on ReferenceTimeUtc: a window of 2 hours around 12:00 covers 11:00
        // to 13:00.
        QueryHelper.BuildNullableElem(ref query, nameof(TimeWindow), TimeWindow);
        QueryHelper.BuildElemList(ref query, nameof(DataTypes), DataTypes);
        // Each search parameter is written as a field object, one entry per list item.
        QueryHelper.BuildFieldObjectList(ref query, nameof(AdditionalParameters), AdditionalParameters);
    }
}
