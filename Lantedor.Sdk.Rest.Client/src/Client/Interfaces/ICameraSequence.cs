/*
 * Declares one row of a camera sequence report: a camera and archive source, a start and end time
 * with a time zone string, an encrypted flag, and encoder, usage, origin and media type Guids.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraSequence : IReportInstanceResult
    {
        System.Guid CameraGuid { get; set; }
        System.Guid ArchiveSourceGuid { get; set; }
        System.DateTime StartTime { get; set; }
        System.DateTime EndTime { get; set; }
        string TimeZone { get; set; }
        uint Capabilities { get; set; }
        System.Guid EncoderGuid { get; set; }
        System.Guid UsageGuid { get; set; }
        System.Guid OriginGuid { get; set; }
        System.Guid MediaTypeGuid { get; set; }
        int OriginType { get; set; }
        bool Encrypted { get; set; }
    }
}
