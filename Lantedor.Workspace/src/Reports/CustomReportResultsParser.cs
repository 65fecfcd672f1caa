/*
 * Flattens a report answer: rows of every "Results" table become objects keyed by that table's
 * column names, pooled into one array that replaces "Results" in a deep copy, so the input is left
 * unchanged.
 */
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Reports;

/// <inheritdoc />
public sealed class CustomReportResultsParser : ICustomReportResultsParser
{
    /// <inheritdoc />
    public JObject Parse(JObject body)
    {
        var parsed = (JObject)body.DeepClone();
        var rows = new JArray();
        foreach (var table in body["Results"] as JArray ?? [])
        {
            var columns = (table["Columns"] as JArray ?? []).Select(column => (string)column["Name"]).ToList();
            foreach (var row in table["Rows"] as JArray ?? [])
            {
                var values = row as JArray ?? [];
                var item = new JObject();
                // Stops at the shorter list: 3 columns and 2 values give 2 properties.
                for (var index = 0; index < columns.Count && index < values.Count; index++)
                {
                    item[columns[index]] = values[index].DeepClone();
                }

                rows.Add(item);
            }
        }

        parsed["Results"] = rows;
        return parsed;
    }
}
