/*
 * Granularity choices for filtering query summary reports, from all to daily.
 */
namespace Lantedor.Plugins.Correlation.ReportFilter
{
    public enum QuerySummaryReportFilterType
    {
        All,
        Yearly,
        Monthly,
        Daily
    }
}
