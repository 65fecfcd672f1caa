using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Custom report result. Each row in Results is a JObject, described by the Columns map, which is
/// keyed by column name.
/// </summary>
public interface ICustomReportResult : IReportResult
{
    /// <summary>
    /// Gets the list of columns in the custom report result
    /// </summary>
    Dictionary<string, IColumnInfo> Columns { get; }

    /// <summary>
    /// Gets the list of results in the custom report result
    /// </summary>
    List<JObject> Results { get; }

    /// <summary>
    /// Find the column with the matching name (case insensitive)
    /// </summary>
    /// <param name="columnName">the column name to find</param>
    /// <returns>index of the column</returns>
    int FindColumn(string columnName);
}
