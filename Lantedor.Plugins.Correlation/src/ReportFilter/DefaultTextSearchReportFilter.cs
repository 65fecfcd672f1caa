namespace Lantedor.Plugins.Correlation.ReportFilter;

using System;
using System.Runtime.Serialization;
using global::Lantedor.Plugins.Correlation.Models;
using Newtonsoft.Json;

/// <summary>
/// Request for the correlated data whose text matches DefaultText, centred on one point in time and
/// space.
/// </summary>
[DataContract]
public sealed class DefaultTextSearchReportFilter : PointInTimeAndSpace
{
    [JsonConstructor]
    public DefaultTextSearchReportFilter(DateTime referenceTimeUtc, GeoCoordinate centerPoint) : base(referenceTimeUtc, centerPoint)
    {
    }

    #region Properties

    [DataMember]
    public string DefaultText { get; set; }

    #endregion
}
