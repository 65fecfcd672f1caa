using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    /// <summary>
    /// Typed view of the HealthEvents reply.
    /// </summary>
    public class HealthReportResult : ReportResult, IHealthReportResult
    {
        public List<IHealthEntry> HealthEvents { get; protected set; }

        public HealthReportResult()
        {
        }

        public HealthReportResult(JObject obj) : base(obj)
        {
        }

        public override IList<IReportInstanceResult> GetResults()
        {
            // Throws before parsing, because HealthEvents is null until a reply has been read.
            return HealthEvents.Cast<IReportInstanceResult>().ToList();
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            var columnDic = GetColumn(body);
            var rows = GetRows(body);
            // Rebuilt per parse, which replaces earlier entries.
            HealthEvents = new List<IHealthEntry>();
            foreach (var row in rows)
            {
                // One entry per health-event row. Ids such as HealthEventId, EventSourceTypeId and
                // SeverityId stay strings, while entity references are Guids.
                var result = new HealthEntry
                {
                    HealthEventId = GetSafeValue<string>("HealthEventId", row, columnDic),
                    EventSourceTypeId = GetSafeValue<string>("EventSourceTypeId", row, columnDic),
                    SourceEntityGuid = GetSafeValue<Guid>("SourceEntityGuid", row, columnDic),
                    EventDescription = GetSafeValue<string>("EventDescription", row, columnDic),
                    MachineName = GetSafeValue<string>("MachineName", row, columnDic),
                    Timestamp = GetSafeValue<DateTime>("Timestamp", row, columnDic),
                    SeverityId = GetSafeValue<string>("SeverityId", row, columnDic),
                    ErrorNumber = GetSafeValue<int>("ErrorNumber", row, columnDic),
                    Occurrence = GetSafeValue<long>("Occurrence", row, columnDic),
                    IsActive = GetSafeValue<bool>("IsActive", row, columnDic),
                    TimeZone = GetSafeValue<string>("TimeZone", row, columnDic),
                    ObserverEntity = GetSafeValue<Guid>("ObserverEntity", row, columnDic),
                    ObservedResource = GetSafeValue<Guid>("ObservedResource", row, columnDic),
                    IsSourceEntityDeleted = GetSafeValue<bool>("IsSourceEntityDeleted",
                    row, columnDic), IsObserverEntityDeleted = GetSafeValue<bool>("IsObserverEntityDeleted", row, columnDic),

                };
                HealthEvents.Add(result);
            }
        }

        /// <summary>
        /// Typed health-event row as returned by the HealthEvents report.
        /// </summary>
        public class HealthEntry : ReportInstanceResult, IHealthEntry
        {
            /// <summary>
            /// Gets the health event id.
            /// </summary>
            public string HealthEventId { get; set; }
            /// <summary>
            /// Gets the event source type id.
            /// </summary>
            public string EventSourceTypeId { get; set; }
            /// <summary>
            /// Gets the id of the entity that generatedthe health event.
            /// </summary>
            public Guid SourceEntityGuid { get; set; }
            /// <summary>
            /// Gets the event description.
            /// </summary>
            public string EventDescription { get; set; }
            /// <summary>
            /// Gets the machine name.
            /// </summary>
            public string MachineName { get; set; }
            /// <summary>
            /// Gets the timestamp (using report timezone).
            /// </summary>
            public DateTime Timestamp { get; set; }
            /// <summary>
            /// Gets the severity id.
            /// </summary>
            public string SeverityId { get; set; }
            /// <summary>
            /// Gets the error number.
            /// </summary>
            public int ErrorNumber { get; set; }
            /// <summary>
            /// Gets the occurrence count of the message in the last aggregation time frame.
            /// </summary>
            public long Occurrence { get; set; }
            /// <summary>
            /// Gets a value indicating whether this instance is active.
            /// </summary>
            public bool IsActive { get; set; }
            /// <summary>
            /// Gets the client timezone.
            /// </summary>
            public string TimeZone { get; set; }
            /// <summary>
            /// Gets the the id of the entity that observed the health event.
            /// </summary>
            public Guid ObserverEntity { get; set; }
            /// <summary>
            /// Gets the the id of the resource that is being observed.
            /// </summary>
            public Guid ObservedResource { get; set; }
            /// <summary>
            /// Gets a value indicating whether the source entity no longer exists in the directory.
            /// </summary>
            public bool IsSourceEntityDeleted { get; set; }
            /// <summary>
            /// Gets a value indicating whether the observer entity no longer exists in the directory.
            /// </summary>
            public bool IsObserverEntityDeleted { get; set; }

        }
    }
}
