namespace Lantedor.Plugins.Correlation.ReportFilter;

using System.Collections.Generic;
using System.Runtime.Serialization;
using global::Lantedor.Plugins.Correlation.Models;

/// <summary>
/// Request for the datums named by their keys.
/// </summary>
[DataContract]
public sealed class GetDatumsByIdReportFilter : IExtensibleDataObject
{
    #region Properties
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public List<DatumKey> Keys { get; set; }

    #endregion
}
