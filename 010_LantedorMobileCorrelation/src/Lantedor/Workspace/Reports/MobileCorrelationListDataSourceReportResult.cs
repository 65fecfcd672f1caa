namespace Lantedor.Workspace.Reports
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Client.JsonConverters;
    using Lantedor.Sdk.Rest.Client.Client.Model.Report;
    using Newtonsoft.Json;

    /// <summary>
    /// Result of a ListDataSourcesReport
    /// </summary>
    [JsonObject("ReportResult")]
    public class MobileCorrelationListDataSourceReportResult : BaseReportResult, ICorrelationListDataSourceReportResult
    {
        /// <summary>
        /// The client
        /// </summary>
        public override string Client => "";

        /// <summary>
        /// The description
        /// </summary>
        public override string Description => "";

        /// <summary>
        /// The identifier
        /// </summary>
        public override Guid Id => new Guid();

        /// <summary>
        /// The source results
        /// </summary>
        [JsonProperty("Results")]
        public List<ISourceResult> SourceResults { get; set; }
    }
}
