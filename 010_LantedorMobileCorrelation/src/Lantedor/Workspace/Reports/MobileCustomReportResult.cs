namespace Lantedor.Workspace.Reports
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Sdk.Rest.Client.Client.Model.Report;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Result of any CustomReport
    /// </summary>
    [JsonObject("ReportResult")]
    public class MobileCustomReportResult : BaseReportResult
    {
        /// <summary>
        /// Client Identifier
        /// </summary>
        public override string Client => "";


        /// <summary>
        /// Description of the report.
        /// </summary>
        public override string Description => "";


        /// <summary>
        /// Report unique identifier.
        /// </summary>
        public override Guid Id => new Guid();


        /// <summary>
        /// The results of the query.
        /// </summary>
        [JsonProperty("Results")]
        public List<JObject> Results { get; set; }
    }
}
