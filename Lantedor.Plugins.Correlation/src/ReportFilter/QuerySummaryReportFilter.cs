/*
 * Selects a query summary period (yearly, monthly, daily or all) together with the year, month and
 * day that period needs. It checks that those parts are present and in range, and converts the
 * period type to and from a nullable integer code.
 */
namespace Lantedor.Plugins.Correlation.ReportFilter;

using System;
using System.Runtime.Serialization;

[DataContract]
public sealed class QuerySummaryReportFilter : IExtensibleDataObject
{
    #region Properties

    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public QuerySummaryReportFilterType QuerySummaryType { get; set; }

    [DataMember]
    public int? Year { get; set; }

    [DataMember]
    public int? Month { get; set; }

    [DataMember]
    public int? Day { get; set; }

    #endregion
    #region Public Methods and Operators

    /// <summary>
    /// Yearly needs only Year; Monthly also needs Month in 1–12; Daily also needs Day in 1–31. All
    /// is always valid and any other enum value is not. Year itself has no range check.
    /// </summary>
    public bool IsValid()
    {
        return this.QuerySummaryType switch
               {
                   QuerySummaryReportFilterType.Yearly  => this.Year != null,
                   QuerySummaryReportFilterType.Monthly => (this.Year      != null) && (this.Month != null) && (this.Month > 0)  && (this.Month <= 12),
                   QuerySummaryReportFilterType.Daily   => (this.Year      != null) && (this.Month != null) && (this.Day != null) && (this.Month > 0) && (this.Month <= 12) && (this.Day > 0) && (this.Day <= 31),
                   QuerySummaryReportFilterType.All     => true,
                   _                                    => false
               };
    }

    /// <summary>
    /// Yearly, Monthly and Daily return their enum value as an int; All and unknown values return
    /// null.
    /// </summary>
    public int? GetSqlServerTypeIntCode()
    {
        return this.QuerySummaryType switch
               {
                   QuerySummaryReportFilterType.Yearly  => (int?)this.QuerySummaryType,
                   QuerySummaryReportFilterType.Monthly => (int?)this.QuerySummaryType,
                   QuerySummaryReportFilterType.Daily   => (int?)this.QuerySummaryType,
                   QuerySummaryReportFilterType.All     => null,
                   _                                    => null
               };
    }

    /// <summary>
    /// Null maps to All, and codes 1, 2 or 3 are cast straight to the enum; any other code throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static QuerySummaryReportFilterType ParseFromServerTypeIntCode(int? code)
    {
        if(code == null) return QuerySummaryReportFilterType.All;
        return code switch
               {
                   1 => (QuerySummaryReportFilterType)code, 2 => (QuerySummaryReportFilterType)code, 3 => (QuerySummaryReportFilterType)code, _ => throw new ArgumentOutOfRangeException(nameof(code), code, "Code must be in null,1,2,3")
               };
    }
    #endregion
}
