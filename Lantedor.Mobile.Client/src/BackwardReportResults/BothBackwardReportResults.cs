/*
 * Parses tabular report responses into typed results for two report kinds, camera events and LPR
 * hits, by overriding the base class's ParseSpecificResponse. Each class pulls the rows out of the
 * response body with GetRows, converts every cell by its position through ToSafeValue into the
 * matching property of a new entry, and collects the entries into a list it creates afresh. Both
 * classes carry the same pair of version strings in their BackwardReportResult attribute and
 * differ only in the column layout they expect.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.Client.BackwardReportResults
{
    [BackwardReportResult("5.8.0.0", "5.12.0.0")]
    public class BackwardCameraEventReportResult : CameraEventReportResult
    {
        public BackwardCameraEventReportResult()
        {
        }

        /// <summary>
        /// Passes the JSON object straight to the base constructor; this class adds no work of its
        /// own at construction.
        /// </summary>
        public BackwardCameraEventReportResult(JObject obj) : base(obj)
        {
        }

        /// <summary>
        /// Maps columns purely by index, so each row must hold at least 15 cells in the order
        /// below, and a change in column order would put values into the wrong properties.
        /// </summary>
        protected override void ParseSpecificResponse(JObject body)
        {
            var rows = GetRows(body);

            // A new list is created on every call, so parsing a second body replaces the earlier
            // events rather than adding to them.
            Events = new List<ICameraEventResult>();
            foreach (var row in rows)
            {
                // Index and target type go together, for example column 6 is read as uint into
                // Value and column 5 as int into CustomEventId, so moving a column means changing
                // both.
                var entry = new CameraEventResult
                {
                    CameraGuid = row[0].ToSafeValue<Guid>(),
                    ArchiveSourceGuid = row[1].ToSafeValue<Guid>(),
                    EventTime = row[2].ToSafeValue<DateTime>(),
                    TimeZone = row[3].ToSafeValue<string>(),
                    EventType = row[4].ToSafeValue<string>(),
                    CustomEventId = row[5].ToSafeValue<int>(),
                    Value = row[6].ToSafeValue<uint>(),
                    Notes = row[7].ToSafeValue<string>(),
                    XMLData = row[8].ToSafeValue<string>(),
                    Capabilities = row[9].ToSafeValue<uint>(),
                    EncoderGuid = row[10].ToSafeValue<Guid>(),
                    UsageGuid = row[11].ToSafeValue<Guid>(),
                    OriginGuid = row[12].ToSafeValue<Guid>(),
                    MediaTypeGuid = row[13].ToSafeValue<Guid>(),
                    OriginType = row[14].ToSafeValue<int>(),
                };

                Events.Add(entry);
            }
        }
    }

    [BackwardReportResult("5.8.0.0", "5.12.0.0")]
    public class BackwardLprHitReportResult : LprHitReportResult
    {
        public BackwardLprHitReportResult() { }
        public BackwardLprHitReportResult(JObject obj) : base(obj) { }

        /// <summary>
        /// Same positional scheme as the camera event parser, but with 42 columns, indexes 0 to 41,
        /// which every row must contain.
        /// </summary>
        protected override void ParseSpecificResponse(JObject body)
        {
            var rows = GetRows(body);

            // Replaced on each call, as with Events above.
            Hits = new List<IHit>();
            foreach (var row in rows)
            {
                // Columns 0 to 12 describe the hit itself; columns 13 to 41 all belong to one read
                // and fill the Read1 properties, including its plate, position, unit motion and
                // image fields.
                var hit = new Hit
                {
                    HitId = row[0].ToSafeValue<Guid>(),
                    LprRuleId = row[1].ToSafeValue<Guid>(),
                    Timestamp = row[2].ToSafeValue<DateTime>(),
                    TimestampUtc = row[3].ToSafeValue<DateTime>(),
                    TimestampImported = row[4].ToSafeValue<DateTime>(),
                    TimestampUtcImported = row[5].ToSafeValue<DateTime>(),
                    TimeZoneId = row[6].ToSafeValue<string>(),
                    UserActionType = row[7].ToSafeValue<int>(),
                    HitType = row[8].ToSafeValue<int>(),
                    ReasonType = row[9].ToSafeValue<int>(),
                    ExtraInfo = row[10].ToSafeValue<string>(),
                    AttributesXml = row[11].ToSafeValue<string>(),
                    ProcessedFlag = row[12].ToSafeValue<int>(),
                    Read1Id = row[13].ToSafeValue<Guid>(),
                    Read1UnitId = row[14].ToSafeValue<Guid>(),
                    Read1UserId = row[15].ToSafeValue<Guid>(),
                    Read1PatrollerId = row[16].ToSafeValue<Guid>(),
                    Read1ZoneId = row[17].ToSafeValue<Guid>(),
                    Read1LotId = row[18].ToSafeValue<Guid>(),
                    Read1PermitCategoryId = row[19].ToSafeValue<Guid>(),
                    Read1LprCameraDeviceId = row[20].ToSafeValue<Guid>(),
                    Read1Timestamp = row[21].ToSafeValue<DateTime>(),
                    Read1TimestampUtc = row[22].ToSafeValue<DateTime>(),
                    Read1TimestampImported = row[23].ToSafeValue<DateTime>(),
                    Read1TimestampUtcImported = row[24].ToSafeValue<DateTime>(),
                    Read1TimeZoneId = row[25].ToSafeValue<string>(),
                    Read1Plate = row[26].ToSafeValue<string>(),
                    Read1PlateState = row[27].ToSafeValue<string>(),
                    Read1MapType = row[28].ToSafeValue<int>(),
                    Read1X = row[29].ToSafeValue<double>(),
                    Read1Y = row[30].ToSafeValue<double>(),
                    Read1Street = row[31].ToSafeValue<string>(),
                    Read1CivicNumber = row[32].ToSafeValue<int>(),
                    Read1UnitHeading = row[33].ToSafeValue<double>(),
                    Read1UnitSpeed = row[34].ToSafeValue<double>(),
                    Read1IsManualRead = row[35].ToSafeValue<bool>(),
                    Read1LprImage = row[36].ToSafeValue<string>(),
                    Read1LprThumbnailImage = row[37].ToSafeValue<string>(),
                    Read1ContextImage = row[38].ToSafeValue<string>(),
                    Read1ContextThumbnailImage = row[39].ToSafeValue<string>(),
                    Read1OverviewOrTireImage = row[40].ToSafeValue<string>(),
                    Read1OverviewOrTireThumbnailImage = row[41].ToSafeValue<string>()
                };

                Hits.Add(hit);
            }
        }
    }
}
