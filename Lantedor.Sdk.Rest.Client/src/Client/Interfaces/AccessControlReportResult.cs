/*
 * Holds the parsed result of an access-control report and turns each returned row into a typed
 * AccessControlEvent. The JObject constructor passes the response body to ReportResult.
 * ParseSpecificResponse reads the column headers and rows through GetColumn and GetRows, then
 * rebuilds Events with one event per row. GetResults returns those same events as
 * IReportInstanceResult, so code that only knows the base result type can still read them.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    /// <summary>
    /// Typed result for access-control reports; one AccessControlEvent per returned row.
    /// </summary>
    public class AccessControlReportResult: ReportResult, IAccessControlReportResult
    {
        /// <summary>
        /// Plain settable record with one property per known column; ParseSpecificResponse fills
        /// each property from the column of the same name.
        /// </summary>
        public class AccessControlEvent: ReportInstanceResult, IAccessControlEvent
        {
            public int EventID { get; set; }
            public DateTime EventTimestamp { get; set; }
            public string EventType { get; set; }
            public int CustomEventId { get; set; }
            /// <summary>
            /// Stored as its own column next to TimeZone; nothing in this class derives it from
            /// EventTimestamp or converts between the two.
            /// </summary>
            public DateTime LocalEventTimestamp { get; set; }
            public string TimeZone { get; set; }
            public Guid UnitGuid { get; set; }
            public Guid DeviceGuid { get; set; }
            public Guid AccessPointGuid { get; set; }
            public Guid AccessPointGroupGuid { get; set; }
            public Guid CredentialGuid { get; set; }
            public Guid CredentialGuid2 { get; set; }
            public Guid CardholderGuid { get; set; }
            public Guid RuleGuid { get; set; }
            public string CredentialUniqueID { get; set; }
            /// <summary>
            /// Read as a byte through GetSafeValue&lt;byte&gt;, so the column value must fit the
            /// range 0 to 255.
            /// </summary>
            public byte Status { get; set; }
            public Guid SourceEntityGuid { get; set; }
            public string XmlData { get; set; }
            public int OfflinePeriod { get; set; }
            public Guid EscortCredentialGuid { get; set; }
            public Guid EscortCredentialGuid2 { get; set; }
            public Guid EscortCardholderGuid { get; set; }
            public bool LicensePlateMatch { get; set; }
            public bool UnderDuress { get; set; }
            /// <summary>
            /// Another separately parsed timestamp, independent of EventTimestamp and
            /// LocalEventTimestamp.
            /// </summary>
            public DateTime InsertionTimestamp { get; set; }
            public string AccessDecisionAuthority { get; set; }
        }

        /// <summary>
        /// The setter is protected, so only parsing code in this class or a subclass replaces the
        /// list; callers can still change its contents.
        /// </summary>
        public List<IAccessControlEvent> Events {  get; protected set; }
        
        /// <summary>
        /// Leaves Events null, so this instance has no events until a response is parsed.
        /// </summary>
        public AccessControlReportResult()
        { }

        /// <summary>
        /// Construction from a response body goes through ReportResult.
        /// </summary>
        public AccessControlReportResult(JObject obj): base(obj)
        { }

        /// <summary>
        /// Throws if called before a response was parsed, because Events stays null until
        /// ParseSpecificResponse runs.
        /// </summary>
        public override IList<IReportInstanceResult> GetResults()
        {
            // Cast and ToList build a new list on every call, so adding or removing items there
            // does not change Events, although the event objects are shared.
            return Events.Cast<IReportInstanceResult>().ToList();
        }

        /// <summary>
        /// Maps each row to an event by looking up column names, so column order in the response
        /// does not matter.
        /// </summary>
        protected override void ParseSpecificResponse(JObject body)
        {
            // Column headers are read once per parse and reused for every row's name lookups.
            var cols = GetColumn(body);
            List<List<JToken>> rows = GetRows(body);
            // Replaced on every parse, so results never accumulate across responses; an empty row
            // set yields an empty list.
            Events = new List<IAccessControlEvent>();
            // Each row is a list of tokens, matched to field names through cols.
            foreach (var r in rows)
            {
                // Every field goes through GetSafeValue by name, so a column the report omits does
                // not abort the row; its handling of missing values is decided there.
                var ev = new AccessControlEvent()
                {
                    EventID = GetSafeValue<int>("EventID", r, cols),
                    EventTimestamp = GetSafeValue<DateTime>("EventTimestamp", r, cols),
                    EventType = GetSafeValue<string>("EventType", r, cols),
                    CustomEventId = GetSafeValue<int>("CustomEventId", r, cols),
                    LocalEventTimestamp = GetSafeValue<DateTime>("LocalEventTimestamp", r, cols),
                    TimeZone = GetSafeValue<string>("TimeZone", r, cols),
                    UnitGuid = GetSafeValue<Guid>("UnitGuid", r, cols),
                    DeviceGuid = GetSafeValue<Guid>("DeviceGuid", r, cols),
                    AccessPointGuid = GetSafeValue<Guid>("AccessPointGuid", r, cols),
                    AccessPointGroupGuid = GetSafeValue<Guid>("AccessPointGroupGuid", r, cols),
                    CredentialGuid = GetSafeValue<Guid>("CredentialGuid", r, cols),
                    CredentialGuid2 = GetSafeValue<Guid>("CredentialGuid2", r, cols),
                    CardholderGuid = GetSafeValue<Guid>("CardholderGuid", r, cols),
                    RuleGuid = GetSafeValue<Guid>("RuleGuid", r, cols),
                    CredentialUniqueID = GetSafeValue<string>("CredentialUniqueID", r, cols),
                    Status = GetSafeValue<byte>("Status", r, cols),
                    SourceEntityGuid = GetSafeValue<Guid>("SourceEntityGuid", r, cols),
                    XmlData = GetSafeValue<string>("XmlData", r, cols),
                    OfflinePeriod = GetSafeValue<int>("OfflinePeriod", r, cols),
                    EscortCredentialGuid = GetSafeValue<Guid>("EscortCredentialGuid", r, cols),
                    EscortCredentialGuid2 = GetSafeValue<Guid>("EscortCredentialGuid2", r, cols),
                    EscortCardholderGuid = GetSafeValue<Guid>("EscortCardholderGuid", r, cols),
                    LicensePlateMatch = GetSafeValue<bool>("LicensePlateMatch", r, cols),
                    UnderDuress = GetSafeValue<bool>("UnderDuress", r, cols),
                    InsertionTimestamp = GetSafeValue<DateTime>("InsertionTimestamp", r, cols),
                    AccessDecisionAuthority = GetSafeValue<string>("AccessDecisionAuthority", r, cols),
                };

                // Rows keep the server's order.
                Events.Add(ev);
            }
        }
    }
}
