/*
 * Describes one hit report row. It holds the hit's own rule, type, reason, user action, timestamps
 * and watermark data. Two groups of read fields prefixed Read1 and Read2 follow, each with ids,
 * timestamps, plate, position, speed, images and watermarks for one read.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IHit : IReportInstanceResult
    {
        Guid HitId { get; set; }

        Guid LprRuleId { get; set; }

        /// <summary>
        /// Each time comes in four DateTime forms: plain, UTC, and the same pair with an Imported
        /// suffix. A string time zone id sits beside them, and the same pattern repeats inside both
        /// read groups.
        /// </summary>
        DateTime Timestamp { get; set; }

        DateTime TimestampUtc { get; set; }

        DateTime TimestampImported { get; set; }

        DateTime TimestampUtcImported { get; set; }

        string TimeZoneId { get; set; }

        /// <summary>
        /// UserActionType, HitType, ReasonType and ProcessedFlag are plain ints, with no enum type
        /// attached in this interface.
        /// </summary>
        int UserActionType { get; set; }

        int HitType { get; set; }
        int ReasonType { get; set; }

        string ExtraInfo { get; set; }

        string AttributesXml { get; set; }

        int ProcessedFlag { get; set; }

        /// <summary>
        /// The Read1 and Read2 groups hold the same kinds of members but not in the same order.
        /// UserId and UnitId swap places, and so do LinkedReadId and OverviewOrTireThumbnailImage,
        /// so match members by name when adding a field to both groups.
        /// </summary>
        Guid Read1Id { get; set; }

        Guid Read1UnitId { get; set; }

        Guid Read1UserId { get; set; }

        Guid Read1PatrollerId { get; set; }

        Guid Read1ZoneId { get; set; }

        Guid Read1LotId { get; set; }

        Guid Read1PermitCategoryId { get; set; }

        Guid Read1LprCameraDeviceId { get; set; }

        System.DateTime Read1Timestamp { get; set; }

        DateTime Read1TimestampUtc { get; set; }

        DateTime Read1TimestampImported { get; set; }

        DateTime Read1TimestampUtcImported { get; set; }

        string Read1TimeZoneId { get; set; }

        string Read1Plate { get; set; }

        string Read1PlateState { get; set; }

        int Read1MapType { get; set; }

        double Read1X { get; set; }

        double Read1Y { get; set; }

        string Read1Street { get; set; }

        int Read1CivicNumber { get; set; }

        double Read1UnitHeading { get; set; }

        double Read1UnitSpeed { get; set; }

        bool Read1IsManualRead { get; set; }

        /// <summary>
        /// Image members are strings rather than byte arrays, and each full image has a thumbnail
        /// counterpart.
        /// </summary>
        string Read1LprImage { get; set; }

        string Read1LprThumbnailImage { get; set; }

        string Read1ContextImage { get; set; }

        string Read1ContextThumbnailImage { get; set; }

        string Read1OverviewOrTireImage { get; set; }

        string Read1OverviewOrTireThumbnailImage { get; set; }

        Guid Read1LinkedReadId { get; set; }

        string Read1Watermark { get; set; }

        Guid Read2Id { get; set; }

        Guid Read2UserId { get; set; }

        Guid Read2UnitId { get; set; }

        Guid Read2PatrollerId { get; set; }

        Guid Read2ZoneId { get; set; }

        Guid Read2LotId { get; set; }

        Guid Read2PermitCategoryId { get; set; }

        Guid Read2LprCameraDeviceId { get; set; }

        System.DateTime Read2Timestamp { get; set; }

        DateTime Read2TimestampUtc { get; set; }

        DateTime Read2TimestampImported { get; set; }

        DateTime Read2TimestampUtcImported { get; set; }

        string Read2TimeZoneId { get; set; }

        string Read2Plate { get; set; }

        string Read2PlateState { get; set; }

        int Read2MapType { get; set; }

        double Read2X { get; set; }

        double Read2Y { get; set; }

        string Read2Street { get; set; }

        int Read2CivicNumber { get; set; }

        double Read2UnitHeading { get; set; }

        double Read2UnitSpeed { get; set; }

        bool Read2IsManualRead { get; set; }

        string Read2LprImage { get; set; }

        string Read2LprThumbnailImage { get; set; }

        string Read2ContextImage { get; set; }

        string Read2ContextThumbnailImage { get; set; }

        string Read2OverviewOrTireImage { get; set; }

        Guid Read2LinkedReadId { get; set; }

        string Read2OverviewOrTireThumbnailImage { get; set; }

        string Read2Watermark { get; set; }

        /// <summary>
        /// Watermark, IsProtected, RejectReason and HasValidWatermark belong to the hit as a whole,
        /// while the Read-prefixed watermark members belong to one read each.
        /// </summary>
        string Watermark { get; set; }

        bool IsProtected { get; set; }

        string RejectReason { get; set; }

        bool HasValidWatermark { get; set; }

        /// <summary>
        /// Offload timestamps exist only in UTC form, once per read and once for the hit.
        /// </summary>
        DateTime Read1OffloadTimestampUtc { get; set; }

        DateTime Read2OffloadTimestampUtc { get; set; }

        DateTime OffloadTimestampUtc { get; set; }

        /// <summary>
        /// These members add more per-read data after the two main groups, so each read's fields
        /// are split across two places in the interface.
        /// </summary>
        string Read1AttributesXml { get; set; }

        string Read2AttributesXml { get; set; }

        string Read1FormattedAddress { get; set; }

        string Read2FormattedAddress { get; set; }

        bool Read1IsEditedRead { get; set; }

        bool Read2IsEditedRead { get; set; }

        DateTime ProtectionExpirationUtc { get; set; }

        /// <summary>
        /// ImagesWatermark exists per read and for the hit, separate from the plain Watermark
        /// members.
        /// </summary>
        string Read1ImagesWatermark { get; set; }

        string Read2ImagesWatermark { get; set; }

        string ImagesWatermark { get; set; }
    }
}
