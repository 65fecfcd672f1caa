/*
 * Parses the common envelope of a report response and gives derived result types helpers to read
 * its tabular part. Load fills the status fields, the entity name lookup and the per-system sub
 * results, then calls the virtual ParseSpecificResponse last. Overrides call GetColumn to map
 * column names to row positions, GetRows to collect every row, and GetSafeValue to read one field
 * by name, falling back to the type default. GetColumn also stores its map for the ColumnInfo
 * property.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    /// <summary>
    /// Holds a BackwardReportResultAttribute together with a delegate that creates ReportResult
    /// instances.
    /// </summary>
    public class ReportResultInfo
    {
        public BackwardReportResultAttribute Attribute { get; set; }
        public ObjectActivatorHelper.ObjectActivator<ReportResult> Activator { get; set; }
    }

    public class ColumnInfo : IColumnInfo
    {
        /// <summary>
        /// Position of this column's value inside every row array; GetSafeValue indexes rows with
        /// it.
        /// </summary>
        public int Index { get; private set; }
        public string Name { get; private set; }
        public string Type { get; private set; }

        public ColumnInfo(int index, string name, string type)
        {
            Index = index;
            Name = name;
            Type = type;
        }
    }

    public class ReportInstanceResult : IReportInstanceResult
    {
        /// <summary>
        /// SerializeObject uses the runtime type, so a derived row such as CameraEventResult is
        /// written with all its own public properties before being loaded into a FieldObject.
        /// </summary>
        public IFieldObject ToJson() 
        {
            var json = JsonConvert.SerializeObject(this);
            var data = new FieldObject();
            data.LoadFields(json);
            return data;
        }
    }

    public class ReportResult : IReportResult
    {
        /// <summary>
        /// Status reported for one system; the JsonProperty names map the server's SystemGuid,
        /// HasReceivedResult and ErrorDetail onto these properties.
        /// </summary>
        public class SubResult : ISubResult
        {
            [JsonProperty("SystemGuid")]
            public Guid System { get; set; }

            [JsonProperty("HasReceivedResult")]
            public bool ReceivedResult { get; set; }

            public bool Successful { get; set; }

            [JsonProperty("ErrorDetail")]
            public string? ErrorDetails { get; set; }

            public string? Error { get; set; }

            public string? ErrorSeverity { get; set; }
        }

        Dictionary<Guid, string> _entityLookup = new Dictionary<Guid, string>();
        Dictionary<string, ColumnInfo> _columnInfo = new Dictionary<string, ColumnInfo>();
               
        public bool Successful { get; set; }
        public string? ErrorSeverity { get; set; }
        public string? Error { get; set; }
        public string? ErrorMessage { get; set; }
        public Guid Source { get; set; }
        public bool LastResult { get; set; }

        public IEnumerable<IColumnInfo> ColumnInfo => _columnInfo.Values.ToList();
        public Dictionary<Guid, string> EntityLookup => _entityLookup;
        public IEnumerable<ISubResult> SubResults { get; private set; } = Enumerable.Empty<ISubResult>();

        public ReportResult() { }
        /// <summary>
        /// Load runs inside the constructor, so a derived ParseSpecificResponse executes before the
        /// derived constructor body.
        /// </summary>
        public ReportResult(JObject body)
        {
            Load(body);
        }

        public void Load(JObject body)
        {
            Successful = body.SelectBoolToken("Successful").Value;
            ErrorSeverity = body.SelectStringToken("ErrorSeverity");
            Error = body.SelectStringToken("Error");
            ErrorMessage = body.SelectStringToken("ErrorMessage");
            // When Source is absent, the property keeps its previous value, which is Guid.Empty on
            // a new instance.
            var sourceGuid = body.SelectGuidToken("Source");
            if (sourceGuid.HasValue)
                Source = sourceGuid.Value;
            LastResult = body.SelectBoolToken("LastResult").Value;

            var entities = body.SelectJObjectToken("EntityLookup");
            if (entities != null)
            {
                foreach (var entity in entities)
                {
                    // Each key must be a GUID string; otherwise the Guid constructor throws
                    // FormatException.
                    var guid = new Guid(entity.Key);
                    this._entityLookup.Add(guid, entity.Value.ToString());
                }
            }

            // Reset first so that a response without SubReportResults ends with an empty sequence
            // rather than earlier values.
            SubResults = Enumerable.Empty<ISubResult>();
            var subresults = body.SelectJArrayToken("SubReportResults");
            if (subresults != null)
                this.SubResults = subresults.ToObject<SubResult[]>();

            // Called last, after the envelope fields and the lookup are set.
            ParseSpecificResponse(body);
        }

        protected Dictionary<string, ColumnInfo> GetColumn(JObject body)
        {
            var columns = new Dictionary<string, ColumnInfo>();

            var results = body.SelectJArrayToken("Results");
            if (results != null)
            {
                int index = 0;
                var firstResult = results.FirstOrDefault();
                if (firstResult != null)
                {
                    // Only the first block's Columns define the map; for example, Columns Name,
                    // StartTime give Name at 0 and StartTime at 1. A repeated name makes
                    // Dictionary.Add throw ArgumentException.
                    var jsonColumns = firstResult.SelectJArrayToken("Columns");
                    foreach (var column in jsonColumns)
                    {
                        var name = column.SelectStringToken("Name");
                        var type = column.SelectStringToken("Type");
                        ColumnInfo value = new ColumnInfo(index, name, type);
                        columns.Add(name, value);

                        index++;
                    }
                }
            }

            this._columnInfo = columns;
            return columns;
        }

        protected List<List<JToken>> GetRows(JObject body)
        {

            var rowsCollection = new List<List<JToken>>();

            var results = body.SelectJArrayToken("Results");
            if (results != null)
            {
                
                foreach (var result in results)
                {
                    var rows = result.SelectJArrayToken("Rows");
                    foreach (var row in rows)
                    {
                        // Each row is a JSON array; ToList turns its cells into a list indexed
                        // like the columns.
                        var rowToken = row.ToList();
                        rowsCollection.Add(rowToken);
                    }
                }
            }

            return rowsCollection;
        }

        /// <summary>
        /// Example: with columns Guid at 0 and StartTime at 1, asking for StartTime reads row[1],
        /// while asking for Notes returns the default, which is null for string.
        /// </summary>
        protected T GetSafeValue<T>(string field, List<JToken> row, Dictionary<string, ColumnInfo> columns)
        {
            if (columns.TryGetValue(field, out var column))
            {
                return row[column.Index].ToSafeValue<T>();
            }

            return default(T);
        }

        protected virtual void ParseSpecificResponse(JObject body)
        {

        }

        public virtual IList<IReportInstanceResult> GetResults()
        {
            return new List<IReportInstanceResult>();
        }
    }
}
