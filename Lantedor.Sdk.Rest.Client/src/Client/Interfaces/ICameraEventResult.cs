/*
 * Declares one row of a camera event report: the camera and archive source it came from, its event
 * time with a separate time zone string, its event type, custom id, value and notes, and Guids for
 * encoder, usage, origin and media type.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraEventResult : IReportInstanceResult
    {
        System.Guid CameraGuid { get; set; }
        System.Guid ArchiveSourceGuid { get; set; }
        System.DateTime EventTime { get; set; }
        string TimeZone { get; set; }
        string EventType { get; set; }
        int CustomEventId { get; set; }
        /// <summary>
        /// Value and Capabilities are unsigned, so they cannot hold negative numbers.
        /// </summary>
        uint Value { get; set; }
        string Notes { get; set; }
        string XMLData { get; set; }
        uint Capabilities { get; set; }
        System.Guid EncoderGuid { get; set; }
        System.Guid UsageGuid { get; set; }
        System.Guid OriginGuid { get; set; }
        System.Guid MediaTypeGuid { get; set; }
        int OriginType { get; set; }
        string Thumbnail { get; set; }

    }
}
