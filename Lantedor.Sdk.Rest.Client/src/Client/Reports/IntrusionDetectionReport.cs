/*
 * Holds what the intrusion reports have in common. The abstract IntrusionDetectionReport takes the
 * endpoint from each subclass and adds an event id range and event type filters to the BaseReport
 * query. IntrusionDetectionReportResult is the result type that the area, input and unit reports
 * all request from the client. It parses the reply's columns and rows into one ActivityReport per
 * row.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public abstract class IntrusionDetectionReport : BaseReport, Interfaces.IIntrusionDetectionReport
    {
        public int? EventIdEnd { get; set; }
        public int? EventIdStart { get; set; }
        public List<string> EventTypes { get; protected set; } = new();

        /// <summary>
        /// The url is passed unchanged to BaseReport. Each concrete intrusion report supplies its
        /// own endpoint here and sets SupportStreamedResponse itself.
        /// </summary>
        public IntrusionDetectionReport(string url) : base(url)
        {
        }

        /// <summary>
        /// The start and end bounds are separate nullable values, so a null on either side leaves
        /// that end of the event id range open.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            Helpers.QueryHelper.BuildNullableElem(ref query, "EventIdStart", this.EventIdStart);
            Helpers.QueryHelper.BuildNullableElem(ref query, "EventIdEnd", this.EventIdEnd);
            Helpers.QueryHelper.BuildElemList(ref query, "EventTypes", this.EventTypes);
        }
    }

    public class IntrusionDetectionReportResult : ReportResult, Interfaces.IIntrusionDetectionReportResult
    {
        /// <summary>
        /// ActivityReports is null until ParseSpecificResponse runs, and each parse replaces it
        /// with a new list.
        /// </summary>
        public List<Interfaces.IActivityReport> ActivityReports { get; protected set; }

        public IntrusionDetectionReportResult() { }
        public IntrusionDetectionReportResult(JObject obj) : base(obj) { }

        /// <summary>
        /// Needs ActivityReports to be set first, since Cast throws on null. The result is a new
        /// list built on each call.
        /// </summary>
        public override IList<Interfaces.IReportInstanceResult> GetResults()
        {
            return ActivityReports.Cast<Interfaces.IReportInstanceResult>().ToList();
        }

        /// <summary>
        /// Rows are read against the column list by name, producing one ActivityReport per row in
        /// row order; no rows gives an empty list. EventType and EventSubType are read as int and
        /// OfflinePeriod as byte, matching the property types on ActivityReport.
        /// </summary>
        protected override void ParseSpecificResponse(JObject body)
        {
            var columns = this.GetColumn(body);
            var rows = this.GetRows(body);

            this.ActivityReports = new List<Interfaces.IActivityReport>();
            foreach (var row in rows)
            {
                var activiyReport = new ActivityReport();
                activiyReport.EventId = this.GetSafeValue<int>("EventId", row, columns);
                activiyReport.TimestampUtc = this.GetSafeValue<DateTime>("TimestampUtc", row, columns);
                activiyReport.TimestampLocal = this.GetSafeValue<DateTime>("TimestampLocal", row, columns);
                activiyReport.SourceTimeZone = this.GetSafeValue<string>("SourceTimeZone", row, columns);
                activiyReport.EventType = this.GetSafeValue<int>("EventType", row, columns);
                activiyReport.EventSubType = this.GetSafeValue<int>("EventSubType", row, columns);
                activiyReport.IntrusionUnitGuid = this.GetSafeValue<Guid>("IntrusionUnitGuid", row, columns);
                activiyReport.IntrusionAreaGuid = this.GetSafeValue<Guid>("IntrusionAreaGuid", row, columns);
                activiyReport.DeviceGuid = this.GetSafeValue<Guid>("DeviceGuid", row, columns);
                activiyReport.SourceEntityGuid = this.GetSafeValue<Guid>("SourceEntityGuid", row, columns);
                activiyReport.Payload = this.GetSafeValue<string>("Payload", row, columns);
                activiyReport.OfflinePeriod = this.GetSafeValue<byte>("OfflinePeriod", row, columns);
                activiyReport.IntrusionInputTypeGuid = this.GetSafeValue<Guid>("IntrusionInputTypeGuid", row, columns);
                activiyReport.InitiatorGuid = this.GetSafeValue<Guid>("InitiatorGuid", row, columns);

                this.ActivityReports.Add(activiyReport);
            }
        }

        /// <summary>
        /// One intrusion activity row. Its properties match the response column names used in
        /// ParseSpecificResponse.
        /// </summary>
        public class ActivityReport : ReportInstanceResult, Interfaces.IActivityReport
        {
            public int EventId { get; set; }
            public DateTime TimestampUtc { get; set; }
            public DateTime TimestampLocal { get; set; }
            public string SourceTimeZone { get; set; }
            public int EventType { get; set; }
            public int EventSubType { get; set; }
            public Guid IntrusionUnitGuid { get; set; }
            public Guid IntrusionAreaGuid { get; set; }
            public Guid DeviceGuid { get; set; }
            public Guid SourceEntityGuid { get; set; }
            public string Payload { get; set; }
            public byte OfflinePeriod { get; set; }
            public Guid IntrusionInputTypeGuid { get; set; }
            public Guid InitiatorGuid { get; set; }
        }
    }
}
