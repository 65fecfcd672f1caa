/*
 * Turns a zone-activities report response into ZoneEvent records. ParseSpecificResponse reads the
 * column set and the rows from the JSON body, fills one ZoneEvent per row by column name through
 * GetSafeValue, and stores them in Events. GetResults exposes that list under
 * IReportInstanceResult, and Events is null until parsing has run.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public class ZoneActivitiesReportResult : ReportResult, IZoneActivitiesReportResult
{
    /// <summary>
    /// Set only by ParseSpecificResponse, and null before that.
    /// </summary>
    public List<IZoneEvent> Events { get; protected set; }

    public ZoneActivitiesReportResult() { }

    public ZoneActivitiesReportResult(Newtonsoft.Json.Linq.JObject obj) : base(obj) { }

    /// <summary>
    /// Get report results.
    /// </summary>
    /// <returns>
    /// List of results.
    /// </returns>
    public override IList<Interfaces.IReportInstanceResult> GetResults()
    {
        // Copies the references into a new list. If Events is null, Cast throws
        // ArgumentNullException.
        return Events.Cast<IReportInstanceResult>().ToList();
    }

    /// <summary>
    /// Parse the response from the derived type.
    /// </summary>
    /// <param name="body">The JSON Object to use to instantiate the ZoneActivitiesReportResult</param>
    protected override void ParseSpecificResponse(Newtonsoft.Json.Linq.JObject body)
    {
        var columns = GetColumn(body);
        var rows = GetRows(body);

        // A new list is made on each call, so zero rows give an empty list rather than null and a
        // second parse replaces the first.
        Events = [];

        foreach (var row in rows)
        {
            // Each event carries TimestampUtc, TimestampLocal and a TimeZoneId string, each read
            // from its own column. Nothing here converts one time into the other.
            var zoneEvent = new ZoneEvent
            {
                EventId = GetSafeValue<int>("EventId", row, columns),
                TimestampUtc = GetSafeValue<System.DateTime>("TimestampUtc", row, columns),
                TimestampLocal = GetSafeValue<System.DateTime>("TimestampLocal", row, columns),
                TimeZoneId = GetSafeValue<string>("TimeZoneId", row, columns),
                EventType = GetSafeValue<string>("EventType", row, columns),
                CustomEventId = GetSafeValue<int>("CustomEventId", row, columns),
                ZoneId = GetSafeValue<System.Guid>("ZoneId", row, columns),
                OfflinePeriod = GetSafeValue<byte>("OfflinePeriod", row, columns)
            };

            Events.Add(zoneEvent);
        }
    }

    /// <summary>
    /// One zone event row. Its base class lets GetResults expose it through the shared result type.
    /// </summary>
    public class ZoneEvent : ReportInstanceResult, IZoneEvent
    {
        public int EventId { get; set; }
        public System.DateTime TimestampUtc { get; set; }
        public System.DateTime TimestampLocal { get; set; }
        public string TimeZoneId { get; set; }
        public string EventType { get; set; }
        public int CustomEventId { get; set; }
        public System.Guid ZoneId { get; set; }
        public byte OfflinePeriod { get; set; }
    }
}
