using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    /// <summary>
    /// Report result for LPR Hit report
    /// </summary>
    public class LprHitReportResult : ReportResult, ILprHitReportResult
    {
        /// <summary>
        /// Result resource values
        /// </summary>
        public List<IHit> Hits { get; protected set; }
        /// <summary>
        /// Report result for LPR Hit report
        /// </summary>
        public LprHitReportResult() : base()
        {
        }
        /// <summary>
        /// Report result for LPR Hit report
        /// </summary>
        public LprHitReportResult(JObject obj) : base(obj)
        {
        }

        /// <summary>
        /// Gets the results.
        /// </summary>
        /// <returns>Returns list of base report instance result</returns>
        public override IList<IReportInstanceResult> GetResults()
        {
            // Hits is assigned only in ParseSpecificResponse, so this must run after a response
            // has been parsed. Each hit is returned as its base report-instance type, in the order
            // the rows arrived.
            return Hits.Cast<IReportInstanceResult>().ToList();
        }

        /// <summary>
        /// Reads the specific body.
        /// </summary>
        /// <param name="body">The body.</param>
        protected override void ParseSpecificResponse(JObject body)
        {
            // The column list is read once per response and reused for every row, so each value is
            // looked up by column name rather than by position.
            var columns = GetColumn(body);
            var rows = GetRows(body);

            // A new list is created on every parse, so parsing a second body replaces the earlier
            // hits instead of adding to them. An empty row set gives an empty list, not null.
            Hits = new List<IHit>();
            foreach (var row in rows)
            {
                // Each row gets its own Hit instance, so no values carry over from one row to the
                // next.
                var entityRow = new Hit();

                // Every column is looked up by the property name taken from nameof. Renaming a
                // property therefore changes which response column it is read from, and both names
                // must stay in step with the service's column names.
                entityRow.HitId = GetSafeValue<Guid>(nameof(entityRow.HitId), row, columns);
                entityRow.LprRuleId = GetSafeValue<Guid>(nameof(entityRow.LprRuleId), row, columns);
                entityRow.Timestamp = GetSafeValue<DateTime>(nameof(entityRow.Timestamp), row, columns);
                entityRow.TimestampUtc = GetSafeValue<DateTime>(nameof(entityRow.TimestampUtc), row, columns);
                entityRow.TimestampImported = GetSafeValue<DateTime>(nameof(entityRow.TimestampImported), row, columns);
                entityRow.TimestampUtcImported = GetSafeValue<DateTime>(nameof(entityRow.TimestampUtcImported), row, columns);
                entityRow.TimeZoneId = GetSafeValue<string>(nameof(entityRow.TimeZoneId), row, columns);
                entityRow.UserActionType = GetSafeValue<int>(nameof(entityRow.UserActionType), row, columns);
                entityRow.HitType = GetSafeValue<int>(nameof(entityRow.HitType), row, columns);
                entityRow.ReasonType = GetSafeValue<int>(nameof(entityRow.ReasonType), row, columns);
                entityRow.ExtraInfo = GetSafeValue<string>(nameof(entityRow.ExtraInfo), row, columns);
                entityRow.AttributesXml = GetSafeValue<string>(nameof(entityRow.AttributesXml), row, columns);
                entityRow.ProcessedFlag = GetSafeValue<int>(nameof(entityRow.ProcessedFlag), row, columns);
                // The Read1 and Read2 groups repeat the same fields for the two reads tied to one
                // hit. When a field is added to one group, the matching line is needed in the
                // other as well.
                entityRow.Read1Id = GetSafeValue<Guid>(nameof(entityRow.Read1Id), row, columns);
                entityRow.Read1UnitId = GetSafeValue<Guid>(nameof(entityRow.Read1UnitId), row, columns);
                entityRow.Read1UserId = GetSafeValue<Guid>(nameof(entityRow.Read1UserId), row, columns);
                entityRow.Read1PatrollerId = GetSafeValue<Guid>(nameof(entityRow.Read1PatrollerId), row, columns);
                entityRow.Read1ZoneId = GetSafeValue<Guid>(nameof(entityRow.Read1ZoneId), row, columns);
                entityRow.Read1LotId = GetSafeValue<Guid>(nameof(entityRow.Read1LotId), row, columns);
                entityRow.Read1PermitCategoryId = GetSafeValue<Guid>(nameof(entityRow.Read1PermitCategoryId), row, columns);
                entityRow.Read1LprCameraDeviceId = GetSafeValue<Guid>(nameof(entityRow.Read1LprCameraDeviceId), row, columns);
                entityRow.Read1Timestamp = GetSafeValue<DateTime>(nameof(entityRow.Read1Timestamp), row, columns);
                entityRow.Read1TimestampUtc = GetSafeValue<DateTime>(nameof(entityRow.Read1TimestampUtc), row, columns);
                entityRow.Read1TimestampImported = GetSafeValue<DateTime>(nameof(entityRow.Read1TimestampImported), row, columns);
                entityRow.Read1TimestampUtcImported = GetSafeValue<DateTime>(nameof(entityRow.Read1TimestampUtcImported), row, columns);
                entityRow.Read1TimeZoneId = GetSafeValue<string>(nameof(entityRow.Read1TimeZoneId), row, columns);
                entityRow.Read1Plate = GetSafeValue<string>(nameof(entityRow.Read1Plate), row, columns);
                entityRow.Read1PlateState = GetSafeValue<string>(nameof(entityRow.Read1PlateState), row, columns);
                entityRow.Read1MapType = GetSafeValue<int>(nameof(entityRow.Read1MapType), row, columns);
                // The X and Y coordinates, heading and speed are read as double, while the civic
                // number and map type are read as int. Changing a property's type also changes the
                // type requested from the row here.
                entityRow.Read1X = GetSafeValue<double>(nameof(entityRow.Read1X), row, columns);
                entityRow.Read1Y = GetSafeValue<double>(nameof(entityRow.Read1Y), row, columns);
                entityRow.Read1Street = GetSafeValue<string>(nameof(entityRow.Read1Street), row, columns);
                entityRow.Read1CivicNumber = GetSafeValue<int>(nameof(entityRow.Read1CivicNumber), row, columns);
                entityRow.Read1UnitHeading = GetSafeValue<double>(nameof(entityRow.Read1UnitHeading), row, columns);
                entityRow.Read1UnitSpeed = GetSafeValue<double>(nameof(entityRow.Read1UnitSpeed), row, columns);
                entityRow.Read1IsManualRead = GetSafeValue<bool>(nameof(entityRow.Read1IsManualRead), row, columns);
                entityRow.Read1LprImage = GetSafeValue<string>(nameof(entityRow.Read1LprImage), row, columns);
                entityRow.Read1LprThumbnailImage = GetSafeValue<string>(nameof(entityRow.Read1LprThumbnailImage), row, columns);
                entityRow.Read1ContextImage = GetSafeValue<string>(nameof(entityRow.Read1ContextImage), row, columns);
                entityRow.Read1ContextThumbnailImage = GetSafeValue<string>(nameof(entityRow.Read1ContextThumbnailImage), row, columns);
                entityRow.Read1OverviewOrTireImage = GetSafeValue<string>(nameof(entityRow.Read1OverviewOrTireImage), row, columns);
                entityRow.Read1OverviewOrTireThumbnailImage = GetSafeValue<string>(nameof(entityRow.Read1OverviewOrTireThumbnailImage), row, columns);
                // Read1LinkedReadId appears in the middle of the image columns and
                // Read2LinkedReadId before the last thumbnail. Because each lookup goes by name,
                // the order of these lines has no effect on the result.
                entityRow.Read1LinkedReadId = GetSafeValue<Guid>(nameof(entityRow.Read1LinkedReadId), row, columns);
                entityRow.Read1Watermark = GetSafeValue<string>(nameof(entityRow.Read1Watermark), row, columns);
                entityRow.Read2Id = GetSafeValue<Guid>(nameof(entityRow.Read2Id), row, columns);
                entityRow.Read2UserId = GetSafeValue<Guid>(nameof(entityRow.Read2UserId), row, columns);
                entityRow.Read2UnitId = GetSafeValue<Guid>(nameof(entityRow.Read2UnitId), row, columns);
                entityRow.Read2PatrollerId = GetSafeValue<Guid>(nameof(entityRow.Read2PatrollerId), row, columns);
                entityRow.Read2ZoneId = GetSafeValue<Guid>(nameof(entityRow.Read2ZoneId), row, columns);
                entityRow.Read2LotId = GetSafeValue<Guid>(nameof(entityRow.Read2LotId), row, columns);
                entityRow.Read2PermitCategoryId = GetSafeValue<Guid>(nameof(entityRow.Read2PermitCategoryId), row, columns);
                entityRow.Read2LprCameraDeviceId = GetSafeValue<Guid>(nameof(entityRow.Read2LprCameraDeviceId), row, columns);
                entityRow.Read2Timestamp = GetSafeValue<DateTime>(nameof(entityRow.Read2Timestamp), row, columns);
                entityRow.Read2TimestampUtc = GetSafeValue<DateTime>(nameof(entityRow.Read2TimestampUtc), row, columns);
                entityRow.Read2TimestampImported = GetSafeValue<DateTime>(nameof(entityRow.Read2TimestampImported), row, columns);
                entityRow.Read2TimestampUtcImported = GetSafeValue<DateTime>(nameof(entityRow.Read2TimestampUtcImported), row, columns);
                entityRow.Read2TimeZoneId = GetSafeValue<string>(nameof(entityRow.Read2TimeZoneId), row, columns);
                entityRow.Read2Plate = GetSafeValue<string>(nameof(entityRow.Read2Plate), row, columns);
                entityRow.Read2PlateState = GetSafeValue<string>(nameof(entityRow.Read2PlateState), row, columns);
                entityRow.Read2MapType = GetSafeValue<int>(nameof(entityRow.Read2MapType), row, columns);
                entityRow.Read2X = GetSafeValue<double>(nameof(entityRow.Read2X), row, columns);
                entityRow.Read2Y = GetSafeValue<double>(nameof(entityRow.Read2Y), row, columns);
                entityRow.Read2Street = GetSafeValue<string>(nameof(entityRow.Read2Street), row, columns);
                entityRow.Read2CivicNumber = GetSafeValue<int>(nameof(entityRow.Read2CivicNumber), row, columns);
                entityRow.Read2UnitHeading = GetSafeValue<double>(nameof(entityRow.Read2UnitHeading), row, columns);
                entityRow.Read2UnitSpeed = GetSafeValue<double>(nameof(entityRow.Read2UnitSpeed), row, columns);
                entityRow.Read2IsManualRead = GetSafeValue<bool>(nameof(entityRow.Read2IsManualRead), row, columns);
                entityRow.Read2LprImage = GetSafeValue<string>(nameof(entityRow.Read2LprImage), row, columns);
                entityRow.Read2LprThumbnailImage = GetSafeValue<string>(nameof(entityRow.Read2LprThumbnailImage), row, columns);
                entityRow.Read2ContextImage = GetSafeValue<string>(nameof(entityRow.Read2ContextImage), row, columns);
                entityRow.Read2ContextThumbnailImage = GetSafeValue<string>(nameof(entityRow.Read2ContextThumbnailImage), row, columns);
                entityRow.Read2OverviewOrTireImage = GetSafeValue<string>(nameof(entityRow.Read2OverviewOrTireImage), row, columns);
                entityRow.Read2LinkedReadId = GetSafeValue<Guid>(nameof(entityRow.Read2LinkedReadId), row, columns);
                entityRow.Read2OverviewOrTireThumbnailImage = GetSafeValue<string>(nameof(entityRow.Read2OverviewOrTireThumbnailImage), row, columns);
                entityRow.Read2Watermark = GetSafeValue<string>(nameof(entityRow.Read2Watermark), row, columns);
                // The hit-level Watermark, IsProtected and ImagesWatermark are separate columns
                // from the per-read Read1 and Read2 watermarks, and each one is filled on its own.
                entityRow.Watermark = GetSafeValue<string>(nameof(entityRow.Watermark), row, columns);
                entityRow.IsProtected = GetSafeValue<bool>(nameof(entityRow.IsProtected), row, columns);
                entityRow.RejectReason = GetSafeValue<string>(nameof(entityRow.RejectReason), row, columns);
                entityRow.HasValidWatermark = GetSafeValue<bool>(nameof(entityRow.HasValidWatermark), row, columns);
                // The offload timestamps exist for each read and for the hit. The property
                // comments note that their meaning depends on the capture method.
                entityRow.Read1OffloadTimestampUtc = GetSafeValue<DateTime>(nameof(entityRow.Read1OffloadTimestampUtc), row, columns);
                entityRow.Read2OffloadTimestampUtc = GetSafeValue<DateTime>(nameof(entityRow.Read2OffloadTimestampUtc), row, columns);
                entityRow.OffloadTimestampUtc = GetSafeValue<DateTime>(nameof(entityRow.OffloadTimestampUtc), row, columns);
                entityRow.Read1AttributesXml = GetSafeValue<string>(nameof(entityRow.Read1AttributesXml), row, columns);
                entityRow.Read2AttributesXml = GetSafeValue<string>(nameof(entityRow.Read2AttributesXml), row, columns);
                entityRow.Read1FormattedAddress = GetSafeValue<string>(nameof(entityRow.Read1FormattedAddress), row, columns);
                entityRow.Read2FormattedAddress = GetSafeValue<string>(nameof(entityRow.Read2FormattedAddress), row, columns);
                entityRow.Read1IsEditedRead = GetSafeValue<bool>(nameof(entityRow.Read1IsEditedRead), row, columns);
                entityRow.Read2IsEditedRead = GetSafeValue<bool>(nameof(entityRow.Read2IsEditedRead), row, columns);
                // ProtectionExpirationUtc is read as DateTime on the same path as the other
                // timestamps. This file does not turn it into UTC.
                entityRow.ProtectionExpirationUtc = GetSafeValue<DateTime>(nameof(entityRow.ProtectionExpirationUtc), row, columns);
                entityRow.Read1ImagesWatermark = GetSafeValue<string>(nameof(entityRow.Read1ImagesWatermark), row, columns);
                entityRow.Read2ImagesWatermark = GetSafeValue<string>(nameof(entityRow.Read2ImagesWatermark), row, columns);
                entityRow.ImagesWatermark = GetSafeValue<string>(nameof(entityRow.ImagesWatermark), row, columns);
                // A row is added only after all of its fields have been assigned, so the list
                // never holds a partly filled hit.
                Hits.Add(entityRow);
            }
        }

        /// <summary>
        /// Represents a specific LPR hit.
        /// </summary>
        public class Hit : ReportInstanceResult, IHit
        {
            /// <summary>
            /// Gets or sets the hit unique identifier.
            /// </summary>
            public Guid HitId { get; set; }
            /// <summary>
            /// Gets or sets the LPR rule unique identifier.
            /// </summary>
            public Guid LprRuleId { get; set; }
            /// <summary>
            /// Gets or sets the timestamp.
            /// </summary>
            public DateTime Timestamp { get; set; }
            /// <summary>
            /// Gets or sets the timestamp provided in UTC.
            /// </summary>
            public DateTime TimestampUtc { get; set; }
            /// <summary>
            /// Gets or sets the imported at timestamp.
            /// </summary>
            public DateTime TimestampImported { get; set; }
            /// <summary>
            /// Gets or sets the imported at timestamp, in UTC.
            /// </summary>
            public DateTime TimestampUtcImported { get; set; }
            /// <summary>
            /// Gets or sets the time zone of the location where the LPR alert and associated reads took place.
            /// </summary>
            public string TimeZoneId { get; set; }
            /// <summary>
            /// Gets or sets the user interaction to further process the LPR hit.
            /// </summary>
            public int UserActionType { get; set; }
            /// <summary>
            /// Gets or sets the LPR hit type.
            /// </summary>
            public int HitType { get; set; }
            /// <summary>
            /// Gets or sets the LPR reason type.
            /// </summary>
            public int ReasonType { get; set; }
            /// <summary>
            /// Gets or sets additional information about the hit.
            /// </summary>
            public string ExtraInfo { get; set; }
            /// <summary>
            /// Gets or sets XML string containing the hit attributes.
            /// </summary>
            public string AttributesXml { get; set; }
            /// <summary>
            /// Gets or sets the processed flag.
            /// </summary>
            public int ProcessedFlag { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 unique identifier.
            /// </summary>
            public Guid Read1Id { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 unit unique identifier.
            /// </summary>
            public Guid Read1UnitId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 user unique identifier.
            /// </summary>
            public Guid Read1UserId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 patroller unique identifier.
            /// </summary>
            public Guid Read1PatrollerId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 zone unique identifier.
            /// </summary>
            public Guid Read1ZoneId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 lot unique identifier.
            /// </summary>
            public Guid Read1LotId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 permit category unique identifier.
            /// </summary>
            public Guid Read1PermitCategoryId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 camera unique identifier.
            /// </summary>
            public Guid Read1LprCameraDeviceId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 timestamp.
            /// </summary>
            public DateTime Read1Timestamp { get; set; }
            /// <summary>
            /// Gets or sets the timestamp provided in UTC.
            /// </summary>
            public DateTime Read1TimestampUtc { get; set; }
            /// <summary>
            /// Gets or sets the imported at timestamp.
            /// </summary>
            public DateTime Read1TimestampImported { get; set; }
            /// <summary>
            /// Gets or sets the imported at timestamp, in UTC.
            /// </summary>
            public DateTime Read1TimestampUtcImported { get; set; }
            /// <summary>
            /// Gets or sets the time zone of the location where the read was captured.
            /// </summary>
            public string Read1TimeZoneId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 license plate.
            /// </summary>
            public string Read1Plate { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 license plate state.
            /// </summary>
            public string Read1PlateState { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 map type.
            /// </summary>
            public int Read1MapType { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 x coordinate.
            /// </summary>
            public double Read1X { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 y coordinate.
            /// </summary>
            public double Read1Y { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 street.
            /// </summary>
            public string Read1Street { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 civic number.
            /// </summary>
            public int Read1CivicNumber { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 unit heading.
            /// </summary>
            public double Read1UnitHeading { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 unit speed.
            /// </summary>
            public double Read1UnitSpeed { get; set; }
            /// <summary>
            /// Gets or sets the manual read flag 1.
            /// </summary>
            public bool Read1IsManualRead { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 LPR image.
            /// </summary>
            public string Read1LprImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 LPR thumbnail image.
            /// </summary>
            public string Read1LprThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 context image.
            /// </summary>
            public string Read1ContextImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 context thumbnail image.
            /// </summary>
            public string Read1ContextThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 overview or tire image.
            /// </summary>
            public string Read1OverviewOrTireImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 overview or tire thumbnail image.
            /// </summary>
            public string Read1OverviewOrTireThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 linked read unique identifier.
            /// </summary>
            public Guid Read1LinkedReadId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 1 watermark.
            /// </summary>
            public string Read1Watermark { get; set; }
            /// <summary>
            /// Gets or sets the Read 2 unique identifier.
            /// </summary>
            public Guid Read2Id { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 user unique identifier.
            /// </summary>
            public Guid Read2UserId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 unit unique identifier.
            /// </summary>
            public Guid Read2UnitId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 patroller unique identifier.
            /// </summary>
            public Guid Read2PatrollerId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 zone unique identifier.
            /// </summary>
            public Guid Read2ZoneId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 lot unique identifier.
            /// </summary>
            public Guid Read2LotId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 permit category unique identifier.
            /// </summary>
            public Guid Read2PermitCategoryId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 camera unique identifier.
            /// </summary>
            public Guid Read2LprCameraDeviceId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 timestamp.
            /// </summary>
            public DateTime Read2Timestamp { get; set; }
            /// <summary>
            /// Gets or sets the timestamp provided in UTC.
            /// </summary>
            public DateTime Read2TimestampUtc { get; set; }
            /// <summary>
            /// Gets or sets the imported at timestamp.
            /// </summary>
            public DateTime Read2TimestampImported { get; set; }
            /// <summary>
            /// Gets or sets the imported at timestamp, in UTC.
            /// </summary>
            public DateTime Read2TimestampUtcImported { get; set; }
            /// <summary>
            /// Gets or sets the time zone where the read was captured.
            /// </summary>
            public string Read2TimeZoneId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 license plate.
            /// </summary>
            public string Read2Plate { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 license plate state.
            /// </summary>
            public string Read2PlateState { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 map type.
            /// </summary>
            public int Read2MapType { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 x-coordinate.
            /// </summary>
            public double Read2X { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 y-coordinate.
            /// </summary>
            public double Read2Y { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 street.
            /// </summary>
            public string Read2Street { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 civic number.
            /// </summary>
            public int Read2CivicNumber { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 unit heading.
            /// </summary>
            public double Read2UnitHeading { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 unit speed.
            /// </summary>
            public double Read2UnitSpeed { get; set; }
            /// <summary>
            /// Gets or sets the manual read flag.
            /// </summary>
            public bool Read2IsManualRead { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 LPR image.
            /// </summary>
            public string Read2LprImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 LPR thumbnail image.
            /// </summary>
            public string Read2LprThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 context image.
            /// </summary>
            public string Read2ContextImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 context thumbnail image.
            /// </summary>
            public string Read2ContextThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 overview or tire image.
            /// </summary>
            public string Read2OverviewOrTireImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 linked read unique identifier.
            /// </summary>
            public Guid Read2LinkedReadId { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 overview or tire thumbnail image.
            /// </summary>
            public string Read2OverviewOrTireThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR read 2 watermark.
            /// </summary>
            public string Read2Watermark { get; set; }
            /// <summary>
            /// Gets or sets the watermark.
            /// </summary>
            public string Watermark { get; set; }
            /// <summary>
            /// Gets or sets the protected flag.
            /// </summary>
            public bool IsProtected { get; set; }
            /// <summary>
            /// Gets or sets the reason why the protection was refused.
            /// </summary>
            public string RejectReason { get; set; }
            /// <summary>
            /// Gets or sets the value indicating whether the read has a valid watermark.
            /// </summary>
            public bool HasValidWatermark { get; set; }
            /// <summary>
            /// Gets or sets the unified freestanding LPR offloaded timestamp. Value has a different meaning depending on the capture method.
            /// </summary>
            public DateTime Read1OffloadTimestampUtc { get; set; }
            /// <summary>
            /// Gets or sets the unified freestanding LPR offloaded timestamp. Value has a different meaning depending on the capture method.
            /// </summary>
            public DateTime Read2OffloadTimestampUtc { get; set; }
            /// <summary>
            /// Gets or sets the timestamp indicating when the read was offloaded from the unit, in UTC.
            /// </summary>
            public DateTime OffloadTimestampUtc { get; set; }
            /// <summary>
            /// Gets or sets XML string containing the read 1 attributes.
            /// </summary>
            public string Read1AttributesXml { get; set; }
            /// <summary>
            /// Gets or sets XML string containing the read 2 attributes.
            /// </summary>
            public string Read2AttributesXml { get; set; }
            /// <summary>
            /// Gets or sets read1 the human-readable version of the address and the country where the read was captured.
            /// </summary>
            public string Read1FormattedAddress { get; set; }
            /// <summary>
            /// Gets or sets the human-readable version of the address and the country where the read2 was captured.
            /// </summary>
            public string Read2FormattedAddress { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether read 1 plate was manually changed by an operator.
            /// </summary>
            public bool Read1IsEditedRead { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether read 2 plate was manually changed by an operator.
            /// </summary>
            public bool Read2IsEditedRead { get; set; }
            /// <summary>
            /// Gets or sets the protection expiration timestamp, in UTC.
            /// </summary>
            public DateTime ProtectionExpirationUtc { get; set; }
            /// <summary>
            /// Gets or sets the read 1 overview / tire image watermark.
            /// </summary>
            public string Read1ImagesWatermark { get; set; }
            /// <summary>
            /// Gets or sets the read 2 overview / tire image watermark.
            /// </summary>
            public string Read2ImagesWatermark { get; set; }
            /// <summary>
            /// Gets or sets the images watermark.
            /// </summary>
            public string ImagesWatermark { get; set; }
        }
    }
}
