/*
 * Data-contract request carrying the list of extended-information query terms to look up, plus
 * extension data for members it does not declare.
 */
namespace Lantedor.Plugins.Correlation.ReportFilter;

using System.Collections.Generic;
using System.Runtime.Serialization;
using global::Lantedor.Plugins.Correlation.Models;

[DataContract]
public sealed class GetExtendedInformationReportFilter : IExtensibleDataObject
{
    #region Properties
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public List<ExtendedInformationQueryTerm> SearchTerms { get; set; }

    #endregion   
}
