using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

/// <summary>
/// An abstract report type which can be used to search & filter datums that match a given text using default search algorithm.
/// </summary>
public abstract class CorrelationDataSourceDefaultTextReport : CorrelationQueryBaseReport, ICorrelationDataSourceDefaultTextReport
{
    /// <summary>
    /// The optional search center of your query.
    /// </summary>
    public ICoordinate CenterPoint { get; set; }

    /// <summary>
    /// The data types of the datum
    /// </summary>
    public Guid? DataType { get; set; }

    /// <summary>
    /// The default text search string which is treated according to default search algorithm.
    /// </summary>
    public string DefaultText { get; set; }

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
    /// The endpoint url comes from the concrete subclass; this abstract base only adds the shared
    /// text search filters.
    /// </summary>
    public CorrelationDataSourceDefaultTextReport(string url) : base(url)
    {
    }

    /// <summary>
    /// Nullable filters that are unset are passed as null and left to QueryHelper; DefaultText goes
    /// through BuildElem like the other strings.
    /// </summary>
    internal override void BuildQuery(ref StringBuilder query)
    {
        base.BuildQuery(ref query);

        QueryHelper.BuildFieldObjectElem(ref query, nameof(CenterPoint), CenterPoint);
        // ReferenceTimeUtc and TimeWindow together set the interval: a reference of 12:00 with a
        // 30 minute window spans 11:45 to 12:15.
        QueryHelper.BuildNullableElem(ref query, nameof(ReferenceTimeUtc), ReferenceTimeUtc);
        QueryHelper.BuildNullableElem(ref query, nameof(Radius), Radius);
        QueryHelper.BuildNullableElem(ref query, nameof(TimeWindow), TimeWindow);
        QueryHelper.BuildElem(ref query, nameof(DefaultText), DefaultText);
        QueryHelper.BuildNullableElem(ref query, nameof(DataType), DataType);
    }
}
