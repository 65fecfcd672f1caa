namespace Lantedor.Workspace.Reports
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Client.Reports;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Result of a ListDataSourcesReport
    /// </summary>
    [JsonObject("ReportResult")]
    public class MobileCorrelationListDataSourceReportResult : ReportResult, ICorrelationListDataSourceReportResult
    {
        /// <summary>
        /// The client
        /// </summary>
        public string Client => "";

        /// <summary>
        /// The description
        /// </summary>
        public string Description => "";

        /// <summary>
        /// The identifier
        /// </summary>
        public Guid Id => new Guid();

        /// <summary>
        /// The source results
        /// </summary>
        [JsonProperty("Results")]
        public List<ISourceResult> SourceResults { get; set; }

        /// <summary>
        /// The rows are read as the SDK reads a data source list report.
        /// </summary>
        protected override void ParseSpecificResponse(JObject body)
        {
            SourceResults = new CorrelationListDataSourceReportResult(body).SourceResults;
        }
    }
}
