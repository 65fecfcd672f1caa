/*
 * Data-contract request parameters for fetching correlated data of selected types around a
 * reference point. It holds the type Guids, extra attribute search terms, an optional overall
 * result cap and per-type caps keyed by type Guid.
 */
namespace Lantedor.Plugins.Correlation.ReportFilter;

using System.Collections.Generic;
using System.Runtime.Serialization;
using global::Lantedor.Plugins.Correlation.Models;
using global::Lantedor.Plugins.Correlation.Searching;

[DataContract]
public sealed class GetDefaultCorrelatedDataForTypesReportFilter : IExtensibleDataObject
{
    #region Properties
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    ///     This is the ReferencePointInTime, all correlated data will be centered around.
    /// </summary>
    [DataMember]
    public PointInTimeAndSpace Reference { get; set; }

    [DataMember]
    public IList<global::System.Guid> TypeGuids { get; set; }

    [DataMember]
    public IList<ExtendedAttributeSearchTerm> AdditionalQueryParameters { get; set; }

    /// <summary>
    /// Nullable, so a request can omit the overall cap entirely.
    /// </summary>
    [DataMember]
    public int? GlobalMaximumNumberOfResults { get; set; }

    [DataMember]
    public IDictionary<global::System.Guid, int> MaximumNumberOfResultsByDataType { get; set; }

    #endregion
}
