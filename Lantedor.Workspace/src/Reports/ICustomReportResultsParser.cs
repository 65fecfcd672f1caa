using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Reports;

/// <summary>
/// Reads the tables of a report answer.
/// </summary>
public interface ICustomReportResultsParser
{
    /// <summary>
    /// Gives <paramref name="body"/> with its "Results" tables (columns and rows) turned into one
    /// object per row, named by the columns.
    /// </summary>
    JObject Parse(JObject body);
}
