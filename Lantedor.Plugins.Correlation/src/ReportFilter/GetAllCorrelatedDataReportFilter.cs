namespace Lantedor.Plugins.Correlation.ReportFilter;

using System.Runtime.Serialization;
using global::Lantedor.Plugins.Correlation.Models;

/// <summary>
/// Request for all the correlated data within the radius and time window of Parameters.
/// </summary>
[DataContract]
public sealed class GetAllCorrelatedDataReportFilter : IExtensibleDataObject
{
    #region Properties
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public GeospatialAndTemporalQueryParameters Parameters { get; set; }

    #endregion
}
