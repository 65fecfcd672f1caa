namespace Lantedor.Workspace.Reports
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Sdk.Rest.Client.Client.Reports;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Result of any CustomReport
    /// </summary>
    [JsonObject("ReportResult")]
    public class MobileCustomReportResult : ReportResult
    {
        /// <summary>
        /// Client Identifier
        /// </summary>
        public string Client => "";


        /// <summary>
        /// Description of the report.
        /// </summary>
        public string Description => "";


        /// <summary>
        /// Report unique identifier.
        /// </summary>
        public Guid Id => new Guid();


        /// <summary>
        /// The results of the query.
        /// </summary>
        [JsonProperty("Results")]
        public List<JObject> Results { get; set; }

        /// <summary>
        /// Each row becomes one object keyed by its column names.
        /// </summary>
        protected override void ParseSpecificResponse(JObject body)
        {
            Results = new CustomReportResultsParser().Parse(body)["Results"].ToObject<List<JObject>>();
        }
    }
}
