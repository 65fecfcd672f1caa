/*
 * Holds a custom report reply as raw JSON row objects with no fixed row type, plus a column table
 * built from the property names those rows contain. ParseSpecificResponse walks the Results array,
 * and FindColumn maps a name to the index given during that walk.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class CustomReportResult : ReportResult, ICustomReportResult
    {
        public List<JObject> Results { get; private set; }

        public Dictionary<string, IColumnInfo> Columns { get; private set; }

        public CustomReportResult()
        {
            Columns = new Dictionary<string, IColumnInfo>();
        }

        public CustomReportResult(JObject obj) : base(obj)
        {
            // Columns was filled by the parse the base constructor ran.
        }

        /// <summary>
        /// Returns the column index, or -1 when the name is missing. Names match without regard
        /// to case.
        /// </summary>
        public int FindColumn(string columnName)
        {
            Columns.TryGetValue(columnName, out var ci);
            return ci != null ? ci.Index : -1;
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            Results = new List<JObject>();
            // Both collections are reset on each parse; the comparer makes names that differ only
            // in case share one column.
            Columns = new Dictionary<string, IColumnInfo>(StringComparer.OrdinalIgnoreCase);
            var elements = body.SelectJArrayToken("Results");

            if (elements != null)
            {
                // Each entry of Results is an object whose first property holds the array of rows;
                // that property's name is taken from the data rather than fixed in code.
                foreach (var resultArray in elements.Children())
                {
                    var properties = resultArray.Children<JProperty>();
                    var element = properties.First().Name;
                    var arrayElements = resultArray.SelectJArrayToken(element);

                    foreach (var arrayElement in arrayElements)
                    {
                        var result = arrayElement.Value<JObject>();
                        Results.Add(result);
                        // The columns are the row properties, numbered in the order they first
                        // appear.
                        foreach (var property in result.Properties())
                        {
                            // TryAdd keeps the first entry for a name, and Columns.Count is read
                            // before the add, so indexes run 0, 1, 2 with no gaps. For example,
                            // rows {A,B} then {B,C} give A=0, B=1, C=2, and B keeps the JSON type
                            // seen in the first row.
                            Columns.TryAdd(property.Name, new ColumnInfo(Columns.Count, property.Name, property.Value.Type.ToString()));
                        }
                    }
                }
            }
        }
    }
}
