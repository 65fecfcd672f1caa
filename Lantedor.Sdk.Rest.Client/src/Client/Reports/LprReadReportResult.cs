using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    /// <summary>
    /// Report result for LPR Read report
    /// </summary>
    public class LprReadReportResult : ReportResult, ILprReadReportResult
    {
        /// <summary>
        /// Result resource values
        /// </summary>
        public List<IRead> Reads { get; protected set; }

        /// <summary>
        /// Report result for LPR Read report
        /// </summary>
        public LprReadReportResult() : base()
        {
        }
        /// <summary>
        /// Report result for LPR Read report
        /// </summary>
        public LprReadReportResult(JObject obj) : base(obj)
        {
        }

        /// <summary>
        /// Gets the results.
        /// </summary>
        /// <returns>Returns list of base report instance result</returns>
        public override IList<IReportInstanceResult> GetResults()
        {
            // Reads is assigned only in ParseSpecificResponse, so this must run after a response
            // has been parsed. Each read is returned as its base report-instance type, in row
            // order.
            return Reads.Cast<IReportInstanceResult>().ToList();
        }

        /// <summary>
        /// Reads the specific body.
        /// </summary>
        /// <param name="body">The body.</param>
        protected override void ParseSpecificResponse(JObject body)
        {
            // The column list is read once and reused for every row, so values are matched by
            // column name rather than by position.
            var columns = GetColumn(body);
            var rows = GetRows(body);

            // A new list is created on every parse, so a later parse replaces the earlier reads. A
            // response with no rows gives an empty list.
            Reads = new List<IRead>();
            foreach (var row in rows)
            {
                // Each row gets a fresh Read, so no values leak from one row into the next.
                var entityRow = new Read();

                // Every column is looked up by the property name taken from nameof. Renaming a
                // Read property changes which response column it is read from.
                entityRow.ReadId = GetSafeValue<Guid>(nameof(entityRow.ReadId), row, columns);
                entityRow.UserId = GetSafeValue<Guid>(nameof(entityRow.UserId), row, columns);
                entityRow.UnitId = GetSafeValue<Guid>(nameof(entityRow.UnitId), row, columns);
                entityRow.PatrollerId = GetSafeValue<Guid>(nameof(entityRow.PatrollerId), row, columns);
                entityRow.ZoneId = GetSafeValue<Guid>(nameof(entityRow.ZoneId), row, columns);
                entityRow.LotId = GetSafeValue<Guid>(nameof(entityRow.LotId), row, columns);
                entityRow.PermitCategoryId = GetSafeValue<Guid>(nameof(entityRow.PermitCategoryId), row, columns);
                entityRow.LprCameraDeviceId = GetSafeValue<Guid>(nameof(entityRow.LprCameraDeviceId), row, columns);
                entityRow.Timestamp = GetSafeValue<DateTime>(nameof(entityRow.Timestamp), row, columns);
                entityRow.TimestampUtc = GetSafeValue<DateTime>(nameof(entityRow.TimestampUtc), row, columns);
                entityRow.TimestampImported = GetSafeValue<DateTime>(nameof(entityRow.TimestampImported), row, columns);
                entityRow.TimestampUtcImported = GetSafeValue<DateTime>(nameof(entityRow.TimestampUtcImported), row, columns);
                entityRow.TimeZoneId = GetSafeValue<string>(nameof(entityRow.TimeZoneId), row, columns);
                entityRow.Plate = GetSafeValue<string>(nameof(entityRow.Plate), row, columns);
                entityRow.PlateState = GetSafeValue<string>(nameof(entityRow.PlateState), row, columns);
                entityRow.MapType = GetSafeValue<int>(nameof(entityRow.MapType), row, columns);
                entityRow.X = GetSafeValue<double>(nameof(entityRow.X), row, columns);
                entityRow.Y = GetSafeValue<double>(nameof(entityRow.Y), row, columns);
                entityRow.Street = GetSafeValue<string>(nameof(entityRow.Street), row, columns);
                entityRow.CivicNumber = GetSafeValue<int>(nameof(entityRow.CivicNumber), row, columns);
                entityRow.UnitHeading = GetSafeValue<double>(nameof(entityRow.UnitHeading), row, columns);
                entityRow.UnitSpeed = GetSafeValue<double>(nameof(entityRow.UnitSpeed), row, columns);
                entityRow.IsManualRead = GetSafeValue<bool>(nameof(entityRow.IsManualRead), row, columns);
                // IsHit is read from the row, so a Read record can show that the read was also a
                // hit. The hit-specific fields are only available in LprHitReportResult.
                entityRow.IsHit = GetSafeValue<bool>(nameof(entityRow.IsHit), row, columns);
                entityRow.ProcessedFlag = GetSafeValue<int>(nameof(entityRow.ProcessedFlag), row, columns);
                entityRow.LprImage = GetSafeValue<string>(nameof(entityRow.LprImage), row, columns);
                entityRow.LprThumbnailImage = GetSafeValue<string>(nameof(entityRow.LprThumbnailImage), row, columns);
                entityRow.ContextImage = GetSafeValue<string>(nameof(entityRow.ContextImage), row, columns);
                entityRow.ContextThumbnailImage = GetSafeValue<string>(nameof(entityRow.ContextThumbnailImage), row, columns);
                entityRow.OverviewOrTireImage = GetSafeValue<string>(nameof(entityRow.OverviewOrTireImage), row, columns);
                entityRow.OverviewOrTireThumbnailImage = GetSafeValue<string>(nameof(entityRow.OverviewOrTireThumbnailImage), row, columns);
                // InventoryIndex is requested as short to match its property type. Changing either
                // the property type or this call means changing the other as well.
                entityRow.InventoryIndex = GetSafeValue<short>(nameof(entityRow.InventoryIndex), row, columns);
                // TimeSpanParked is read as a plain int. Nothing in this file gives its unit.
                entityRow.TimeSpanParked = GetSafeValue<int>(nameof(entityRow.TimeSpanParked), row, columns);
                entityRow.Watermark = GetSafeValue<string>(nameof(entityRow.Watermark), row, columns);
                entityRow.IsProtected = GetSafeValue<bool>(nameof(entityRow.IsProtected), row, columns);
                entityRow.HasValidWatermark = GetSafeValue<bool>(nameof(entityRow.HasValidWatermark), row, columns);
                entityRow.OffloadTimestampUtc = GetSafeValue<DateTime>(nameof(entityRow.OffloadTimestampUtc), row, columns);
                entityRow.AttributesXml = GetSafeValue<string>(nameof(entityRow.AttributesXml), row, columns);
                entityRow.FormattedAddress = GetSafeValue<string>(nameof(entityRow.FormattedAddress), row, columns);
                entityRow.IsEditedRead = GetSafeValue<bool>(nameof(entityRow.IsEditedRead), row, columns);
                entityRow.ProtectionExpirationUtc = GetSafeValue<DateTime>(nameof(entityRow.ProtectionExpirationUtc), row, columns);
                entityRow.ImagesWatermark = GetSafeValue<string>(nameof(entityRow.ImagesWatermark), row, columns);
                // LinkedReadId is read last, but because lookups go by name, the position of a
                // line has no effect on which column it reads.
                entityRow.LinkedReadId = GetSafeValue<Guid>(nameof(entityRow.LinkedReadId), row, columns);
                // A read is added only after all of its fields have been assigned.
                Reads.Add(entityRow);
            }
        }

        /// <summary>
        /// Represents a specific LPR read.
        /// </summary>
        public class Read: ReportInstanceResult, IRead
        {
            /// <summary>
            /// Gets or sets the read unique identifier.
            /// </summary>
            public Guid ReadId { get; set; }
            /// <summary>
            /// Gets or sets the user unique identifier.
            /// </summary>
            public Guid UserId { get; set; }
            /// <summary>
            /// Gets or sets the unit unique identifier.
            /// </summary>
            public Guid UnitId { get; set; }
            /// <summary>
            /// Gets or sets the patroller unique identifier.
            /// </summary>
            public Guid PatrollerId { get; set; }
            /// <summary>
            /// Gets or sets the zone unique identifier.
            /// </summary>
            public Guid ZoneId { get; set; }
            /// <summary>
            /// Gets or sets the lot unique identifier.
            /// </summary>
            public Guid LotId { get; set; }
            /// <summary>
            /// Gets or sets the permit category unique identifier.
            /// </summary>
            public Guid PermitCategoryId { get; set; }
            /// <summary>
            /// Gets or sets the camera unique identifier.
            /// </summary>
            public Guid LprCameraDeviceId { get; set; }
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
            /// Gets or sets the time zone of the location where the read was captured.
            /// </summary>
            public string TimeZoneId { get; set; }
            /// <summary>
            /// Gets or sets the license plate.
            /// </summary>
            public string Plate { get; set; }
            /// <summary>
            /// Gets or sets the license plate state.
            /// </summary>
            public string PlateState { get; set; }
            /// <summary>
            /// Gets or sets the map type.
            /// </summary>
            public int MapType { get; set; }
            /// <summary>
            /// Gets or sets the x-coordinate.
            /// </summary>
            public double X { get; set; }
            /// <summary>
            /// Gets or sets the y-coordinate.
            /// </summary>
            public double Y { get; set; }
            /// <summary>
            /// Gets or sets the street.
            /// </summary>
            public string Street { get; set; }
            /// <summary>
            /// Gets or sets the civic number.
            /// </summary>
            public int CivicNumber { get; set; }
            /// <summary>
            /// Gets or sets the unit heading.
            /// </summary>
            public double UnitHeading { get; set; }
            /// <summary>
            /// Gets or sets the unit speed.
            /// </summary>
            public double UnitSpeed { get; set; }
            /// <summary>
            /// Gets or sets the manual read flag.
            /// </summary>
            public bool IsManualRead { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether this read is a hit.
            /// </summary>
            public bool IsHit { get; set; }
            /// <summary>
            /// Gets or sets the processed flag.
            /// </summary>
            public int ProcessedFlag { get; set; }
            /// <summary>
            /// Gets or sets the LPR image.
            /// </summary>
            public string LprImage { get; set; }
            /// <summary>
            /// Gets or sets the LPR thumbnail image.
            /// </summary>
            public string LprThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the context image.
            /// </summary>
            public string ContextImage { get; set; }
            /// <summary>
            /// Gets or sets the context thumbnail image.
            /// </summary>
            public string ContextThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the overview or tire image.
            /// </summary>
            public string OverviewOrTireImage { get; set; }
            /// <summary>
            /// Gets or sets the overview or tire thumbnail image.
            /// </summary>
            public string OverviewOrTireThumbnailImage { get; set; }
            /// <summary>
            /// Gets or sets the inventory index; used to track a vehicle's parking inventory based on incremental parking capture runs.
            /// </summary>
            public short InventoryIndex { get; set; }
            /// <summary>
            /// Gets or sets the time span during which the vehicle has been parked.
            /// </summary>
            public int TimeSpanParked { get; set; }
            /// <summary>
            /// Gets or sets the LPR watermark.
            /// </summary>
            public string Watermark { get; set; }
            /// <summary>
            /// Gets or sets the protected flag.
            /// </summary>
            public bool IsProtected { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether the read has a valid watermark.
            /// </summary>
            public bool HasValidWatermark { get; set; }
            /// <summary>
            /// Gets or sets the unified freestanding LPR offloaded timestamp. Value has a different meaning depending on the capture method.
            /// </summary>
            public DateTime OffloadTimestampUtc { get; set; }
            /// <summary>
            /// Gets or sets the XML string containing the attributes.
            /// </summary>
            public string AttributesXml { get; set; }
            /// <summary>
            /// Gets or sets the human-readable version of the address and the country where the read was captured.
            /// </summary>
            public string FormattedAddress { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether the plate of the read was changed by an operator.
            /// </summary>
            public bool IsEditedRead { get; set; }
            /// <summary>
            /// Gets or sets the protection expiration, in UTC.
            /// </summary>
            public DateTime ProtectionExpirationUtc { get; set; }
            /// <summary>
            /// Gets or sets the images watermark.
            /// </summary>
            public string ImagesWatermark { get; set; }
            /// <summary>
            /// Gets or sets the linked read unique identifier.
            /// </summary>
            public Guid LinkedReadId { get; set; }
        }
    }
}
