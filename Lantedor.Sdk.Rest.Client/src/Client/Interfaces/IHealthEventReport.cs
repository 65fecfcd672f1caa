/*
 * Declares a health report filtered by an insertion time range, a machine name with a search mode,
 * severities, source types, health events, sources and a nullable CriticalEvents flag.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IHealthEventReport : IBaseReport
    {
        bool? CriticalEvents { get; set; }

        System.Collections.Generic.List<string> EventSourceTypes { get; }

        System.Collections.Generic.List<string> HealthEvents { get; }

        DateTime? InsertionTimeEnd { get; set; }

        DateTime? InsertionTimeStart { get; set; }

        string MachineName { get; set; }

        string MachineNameSearchMode { get; set; }

        System.Collections.Generic.List<string> Severities { get; }

        System.Collections.Generic.List<Guid> Sources { get; }
    }
}
