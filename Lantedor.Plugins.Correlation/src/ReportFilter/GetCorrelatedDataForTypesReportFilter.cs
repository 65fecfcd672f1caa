namespace Lantedor.Plugins.Correlation.ReportFilter;

using System.Collections.Generic;
using System.Runtime.Serialization;
using global::Lantedor.Plugins.Correlation.Models;
using global::Lantedor.Plugins.Correlation.Searching;

/// <summary>
/// Request for the correlated data of the listed types within the radius and time window of
/// Parameters, narrowed by the additional terms.
/// </summary>
[DataContract]
public sealed class GetCorrelatedDataForTypesReportFilter : IExtensibleDataObject
{
    #region Properties
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public IList<global::System.Guid> TypeGuids { get; set; }

    [DataMember]
    public GeospatialAndTemporalQueryParameters Parameters { get; set; }

    [DataMember]
    public IList<ExtendedAttributeSearchTerm> AdditionalQueryParameters { get; set; }

    #endregion
}
