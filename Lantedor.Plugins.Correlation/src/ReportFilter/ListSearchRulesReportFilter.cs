/*
 * Data-contract filter for listing search rules by an optional type Guid. All() builds one with
 * Type left null, and ForType() builds one with Type set to the given Guid.
 */
namespace Lantedor.Plugins.Correlation.ReportFilter;

using System;
using System.Runtime.Serialization;

[DataContract]
public sealed class ListSearchRulesReportFilter : IExtensibleDataObject
{
    #region Properties

    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public Guid? Type { get; set; }

    #endregion
    #region Public Methods and Operators

    public static ListSearchRulesReportFilter All()
    {
        return new()
               {
                   Type = null
               };
    }

    public static ListSearchRulesReportFilter ForType(Guid ty)
    {
        return new()
               {
                   Type = ty
               };
    }

    #endregion
}
