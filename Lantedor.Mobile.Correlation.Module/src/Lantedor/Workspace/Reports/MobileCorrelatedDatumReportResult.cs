namespace Lantedor.Workspace.Reports
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Client.Reports;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Result of a CorrelationReport
    /// </summary>
    [JsonObject("ReportResult")]
    public class MobileCorrelatedDatumReportResult : ReportResult, ICorrelatedDatumReportResult
    {
        /// <summary>
        /// The client for report results
        /// </summary>
        public string Client => "";

        /// <summary>
        /// Description for report results
        /// </summary>
        public string Description => "";

        /// <summary>
        /// The Id for report results
        /// </summary>
        public Guid Id => new Guid();

        /// <summary>
        /// The Datum results of the Correlation query
        /// </summary>
        [JsonProperty("Results")]
        public List<IDatumResult> DatumResults { get; set; }

        /// <summary>
        /// The rows are read as the SDK reads a correlated datum report.
        /// </summary>
        protected override void ParseSpecificResponse(JObject body)
        {
            DatumResults = new CorrelatedDatumReportResult(body).DatumResults;
        }
    }
}
