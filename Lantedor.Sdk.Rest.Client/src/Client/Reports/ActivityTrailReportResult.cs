/*
 * Turns a tabular activity-trail report response into typed records. ParseSpecificResponse reads
 * the column set and the row set from the JSON body, builds one ActivityTrail per row by looking
 * up each field by column name through GetSafeValue, and stores them in ActivityTrails. GetResults
 * then exposes that same list under the report-wide IReportInstanceResult type. The list is
 * assigned only inside ParseSpecificResponse, so GetResults depends on parsing having run first.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public class ActivityTrailReportResult : ReportResult, IActivityTrailReportResult
{
    /// <summary>
    /// Null until ParseSpecificResponse runs. The protected setter stops outside code from swapping
    /// the list, though callers can still read and change its contents.
    /// </summary>
    public List<IActivityTrail> ActivityTrails { get; protected set; }

    /// <summary>
    /// Leaves ActivityTrails null, since only ParseSpecificResponse assigns it.
    /// </summary>
    public ActivityTrailReportResult()
    {
    }

    /// <summary>
    /// Passes the JSON object to the ReportResult constructor and does no parsing in its own body.
    /// </summary>
    public ActivityTrailReportResult(Newtonsoft.Json.Linq.JObject obj) : base(obj)
    {
    }

    /// <summary>
    /// Get report results.
    /// </summary>
    /// <returns>
    /// List of results.
    /// </returns>
    public override IList<Interfaces.IReportInstanceResult> GetResults()
    {
        // Cast followed by ToList builds a new list that holds the same ActivityTrail objects, so
        // adding or removing items in the result leaves ActivityTrails unchanged. If
        // ActivityTrails is still null, Cast throws ArgumentNullException.
        return ActivityTrails.Cast<IReportInstanceResult>().ToList();
    }

    /// <summary>
    /// Parse the response from the derived type.
    /// </summary>
    /// <param name="body">The JSON Object to use to instantiate the ActivityTrailReportResult</param>
    protected override void ParseSpecificResponse(Newtonsoft.Json.Linq.JObject body)
    {
        // The column metadata is read once and passed to every GetSafeValue call, so each field is
        // matched by its column name rather than by a fixed position in the row.
        var columns = GetColumn(body);
        var rows = GetRows(body);

        // A fresh list on every call means a second parse replaces the earlier records instead of
        // appending to them. A body with no rows gives an empty list, not null.
        ActivityTrails = [];

        foreach (var row in rows)
        {
            // The string given to GetSafeValue is the column key, and the type argument fixes the
            // field's type, such as Guid for the entity ids, int for ActivityId and DateTime for
            // TimestampUtc.
            var activityTrail = new ActivityTrail
            {
                ActivityId = GetSafeValue<int>("ActivityId", row, columns),
                InitiatorEntityName = GetSafeValue<string>("InitiatorEntityName", row, columns),
                InitiatorEntityId = GetSafeValue<System.Guid>("InitiatorEntityId", row, columns),
                InitiatorEntityType = GetSafeValue<string>("InitiatorEntityType", row, columns),
                InitiatorEntityVersion = GetSafeValue<string>("InitiatorEntityVersion", row, columns),
                Activity = GetSafeValue<System.Guid>("Activity", row, columns),
                Description = GetSafeValue<string>("Description", row, columns),
                ImpactedEntityName = GetSafeValue<string>("ImpactedEntityName", row, columns),
                ImpactedEntityId = GetSafeValue<System.Guid>("ImpactedEntityId", row, columns),
                ImpactedEntityType = GetSafeValue<string>("ImpactedEntityType", row, columns),
                ImpactedEntityVersion = GetSafeValue<string>("ImpactedEntityVersion", row, columns),
                Machine = GetSafeValue<string>("Machine", row, columns),
                ApplicationType = GetSafeValue<string>("ApplicationType", row, columns),
                ApplicationVersion = GetSafeValue<string>("ApplicationVersion", row, columns),
                TimestampUtc = GetSafeValue<System.DateTime>("TimestampUtc", row, columns),
                ImpactedEntityName2 = GetSafeValue<string>("ImpactedEntityName2", row, columns),
                ImpactedEntityId2 = GetSafeValue<System.Guid>("ImpactedEntityId2", row, columns),
                ImpactedEntityType2 = GetSafeValue<string>("ImpactedEntityType2", row, columns),
                ImpactedEntityVersion2 = GetSafeValue<string>("ImpactedEntityVersion2", row, columns),
                OriginalInitiatorEntityId = GetSafeValue<System.Guid>("OriginalInitiatorEntityId", row, columns),
                OriginalInitiatorEntityName = GetSafeValue<string>("OriginalInitiatorEntityName", row, columns)
            };

            // Rows are added in the order GetRows yields them, so the list keeps the response's
            // row order.
            ActivityTrails.Add(activityTrail);
        }
    }

    /// <summary>
    /// Data holder for one row. Deriving from ReportInstanceResult lets GetResults return it under
    /// the common result type.
    /// </summary>
    public class ActivityTrail : ReportInstanceResult, IActivityTrail
    {
        public int ActivityId { get; set; }
        public string InitiatorEntityName { get; set; }
        public System.Guid InitiatorEntityId { get; set; }
        public string InitiatorEntityType { get; set; }
        public string InitiatorEntityVersion { get; set; }
        public System.Guid Activity { get; set; }
        public string Description { get; set; }
        public string ImpactedEntityName { get; set; }
        public System.Guid ImpactedEntityId { get; set; }
        public string ImpactedEntityType { get; set; }
        public string ImpactedEntityVersion { get; set; }
        public string Machine { get; set; }
        public string ApplicationType { get; set; }
        public string ApplicationVersion { get; set; }
        public System.DateTime TimestampUtc { get; set; }
        public string ImpactedEntityName2 { get; set; }
        public System.Guid ImpactedEntityId2 { get; set; }
        public string ImpactedEntityType2 { get; set; }
        public string ImpactedEntityVersion2 { get; set; }
        public System.Guid OriginalInitiatorEntityId { get; set; }
        public string OriginalInitiatorEntityName { get; set; }
    }
}
