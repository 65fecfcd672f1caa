namespace Lantedor.Workspace.Reports
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Client.Model.Report;
    using Newtonsoft.Json;

    /// <summary>
    /// Result of a CorrelationReport
    /// </summary>
    [JsonObject("ReportResult")]
    public class MobileCorrelatedDatumReportResult : BaseReportResult, ICorrelatedDatumReportResult
    {
        /// <summary>
        /// The client for report results
        /// </summary>
        public override string Client => "";

        /// <summary>
        /// Description for report results
        /// </summary>
        public override string Description => "";

        /// <summary>
        /// The Id for report results
        /// </summary>
        public override Guid Id => new Guid();

        /// <summary>
        /// The Datum results of the Correlation query
        /// </summary>
        [JsonProperty("Results")]
        public List<IDatumResult> DatumResults { get; set; }
    }
}
