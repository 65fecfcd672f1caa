/*
 * Describes one health row of a report. It holds event and source-type ids, source, observer and
 * observed Guids, description, machine, timestamp and time zone, severity, error number,
 * occurrence count, active state and deletion flags.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IHealthEntry : IReportInstanceResult
    {
        string HealthEventId { get; set; }

        string EventSourceTypeId { get; set; }

        Guid SourceEntityGuid { get; set; }

        string EventDescription { get; set; }

        string MachineName { get; set; }

        DateTime Timestamp { get; set; }

        string SeverityId { get; set; }

        int ErrorNumber { get; set; }

        long Occurrence { get; set; }

        bool IsActive { get; set; }

        string TimeZone { get; set; }

        Guid ObserverEntity { get; set; }

        Guid ObservedResource { get; set; }

        bool IsSourceEntityDeleted { get; set; }

        bool IsObserverEntityDeleted { get; set; }
    }
}
