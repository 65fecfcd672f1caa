/*
 * Turns a camera event report response into typed rows. Constructing with a JObject hands it to
 * ReportResult, whose Load reads the shared envelope and then calls the ParseSpecificResponse
 * override here. That override takes the column-name-to-index map and the flattened rows from the
 * base helpers, and builds one CameraEventResult per row by looking up each field by column name.
 * GetResults exposes the same rows through the generic instance interface.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class CameraEventReportResult : ReportResult, ICameraEventReportResult
    {
        public class CameraEventResult : ReportInstanceResult, ICameraEventResult
        {
            public Guid CameraGuid { get; set; }
            public Guid ArchiveSourceGuid { get; set; }
            public DateTime EventTime { get; set; }
            public string? TimeZone { get; set; }
            public string? EventType { get; set; }
            public int CustomEventId { get; set; }
            public uint Value { get; set; }
            public string? Notes { get; set; }
            public string? XMLData { get; set; }
            public uint Capabilities { get; set; }
            public Guid EncoderGuid { get; set; }
            public Guid UsageGuid { get; set; }
            public Guid OriginGuid { get; set; }
            public Guid MediaTypeGuid { get; set; }
            public int OriginType { get; set; }
            public string? Thumbnail { get; set; }
        }

        /// <summary>
        /// Only ParseSpecificResponse fills this, and it replaces it with a new list on each call.
        /// </summary>
        public List<ICameraEventResult> Events { get; protected set; }

        public CameraEventReportResult() { }
        public CameraEventReportResult(JObject obj) : base(obj) { }

        /// <summary>
        /// ToList builds a new list, so adding or removing items in the returned list leaves Events
        /// unchanged.
        /// </summary>
        public override IList<IReportInstanceResult> GetResults()
        {
            return Events.Cast<IReportInstanceResult>().ToList();
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            // Column positions come from the first Results block only, while rows come from every
            // block, so all blocks are read with that first layout.
            var columns = GetColumn(body);
            var rows = GetRows(body);

            this.Events = new List<ICameraEventResult>();

            foreach (var row in rows)
            {
                // A column the server did not send yields the type default, for example Guid.Empty
                // for EncoderGuid, 0 for Value and null for Thumbnail.
                var instance = new CameraEventResult
                {
                    CameraGuid = GetSafeValue<Guid>("CameraGuid", row, columns),
                    ArchiveSourceGuid = GetSafeValue<Guid>("ArchiveSourceGuid", row, columns),
                    EventTime = GetSafeValue<DateTime>("EventTime", row, columns),
                    TimeZone = GetSafeValue<string>("TimeZone", row, columns),
                    EventType = GetSafeValue<string>("EventType", row, columns),
                    CustomEventId = GetSafeValue<int>("CustomEventId", row, columns),
                    Value = GetSafeValue<UInt32>("Value", row, columns),
                    Notes = GetSafeValue<string>("Notes", row, columns),
                    XMLData = GetSafeValue<string>("XMLData", row, columns),
                    Capabilities = GetSafeValue<UInt32>("Capabilities", row, columns),
                    EncoderGuid = GetSafeValue<Guid>("EncoderGuid", row, columns),
                    UsageGuid = GetSafeValue<Guid>("UsageGuid", row, columns),
                    OriginGuid = GetSafeValue<Guid>("OriginGuid", row, columns),
                    MediaTypeGuid = GetSafeValue<Guid>("MediaTypeGuid", row, columns),
                    OriginType = GetSafeValue<int>("OriginType", row, columns),
                    Thumbnail = GetSafeValue<string>("Thumbnail", row, columns),
                };
               
                this.Events.Add(instance);
            }
        }
    }
}
