using System;
using Newtonsoft.Json;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Activity report
    /// </summary>
    public interface IActivityReport : IReportInstanceResult
    {
        /// <summary>
        /// Gets or sets the event identifier.
        /// </summary>
        int EventId { get; set; }

        /// <summary>
        /// Gets or sets the event time stamp UTC.
        /// </summary>
        DateTime TimestampUtc { get; set; }
        
        /// <summary>
        /// Gets or sets the event time stamp local.
        /// </summary>
        DateTime TimestampLocal { get; set; }

        /// <summary>
        /// Gets or sets the source time zone.
        /// </summary>
        string SourceTimeZone { get; set; }

        /// <summary>
        /// Gets or sets the event type.
        /// </summary>
        int EventType { get; set; }
        
        /// <summary>
        /// Gets or sets the event sub-type.
        /// </summary>
        int EventSubType { get; set; }

        /// <summary>
        /// Gets or sets the intrusion unit GUID.
        /// </summary>
        Guid IntrusionUnitGuid { get; set; }
        
        /// <summary>
        /// Gets or sets the intrusion area GUID.
        /// </summary>
        Guid IntrusionAreaGuid { get; set; }

        /// <summary>
        /// Gets or sets the device GUID.
        /// </summary>
        Guid DeviceGuid { get; set; }

        /// <summary>
        /// Gets or sets the source entity GUID.
        /// </summary>
        Guid SourceEntityGuid { get; set; }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        string Payload { get; set; }

        /// <summary>
        /// Gets or sets the offline period.
        /// </summary>
        byte OfflinePeriod { get; set; }

        /// <summary>
        /// Gets or sets the intrusion input type GUID.
        /// </summary>
        Guid IntrusionInputTypeGuid { get; set; }

        /// <summary>
        /// Gets or sets the initiator GUID.
        /// </summary>
        Guid InitiatorGuid { get; set; }
    }
}
