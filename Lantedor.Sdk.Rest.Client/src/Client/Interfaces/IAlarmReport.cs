using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Provides alarm specific search paramters
    /// </summary>
    public interface IAlarmReport : IBaseReport
    {
        /// <summary>
        /// Get or set the maximum trigger time to filter on. This corresponds to the latest point in time that you want to include in your report.
        /// </summary>
        DateTime? TriggerTimeEnd { get; set; }

        /// <summary>
        /// Get or set the minimum trigger time to filter on. This corresponds to the earliest point in time that you want to include in your report.
        /// </summary>
        DateTime? TriggerTimeStart { get; set; }

        /// <summary>
        /// Gets or sets a list of trigger events (GUIDs defined by Security Center event types) to filter on. An alarm instance will be included if the trigger event of the alarm matches a value in this list.
        /// </summary>
        List<string> TriggerEvents { get; }

        /// <summary>
        /// Gets or sets a list of range of custom event IDs to filter on. An alarm instance will be included if the trigger event custom event id of the alarm falls in the range of a value in this list.
        /// </summary>
        List<int> TriggerCustomEvents { get; }

        /// <summary>
        /// Gets or sets a list of states to filter on. An alarm instance will be included if the state of the alarm matches a value in this list.
        /// </summary>
        List<string> States { get; }

        /// <summary>
        /// Gets or sets a list of IDs to ignore when being processed
        /// </summary>
        List<int> IgnoredInstanceIDs { get; }

        /// <summary>
        /// Gets or sets a list of trigger entity GUIDs that you want to filter on. An alarm instance will be included if the trigger entity of the alarm matches a value in this list.
        /// </summary>
        List<Guid> TriggerEntities { get; }

        /// <summary>
        /// Gets or sets a list of alarm guids that you want to filter on. An alarm instance will be included if the alarm entity of the alarm matches a value in this list.
        /// </summary>
        List<Guid> Alarms { get; }

        /// <summary>
        /// Gets or sets the instance id of the alarm to filter on. Acceptable value between 0 to 0xFFFFFFFF.
        /// </summary>
        int? InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the external instance id of the alarm to filter on.
        /// </summary>
        int? ExternalInstanceID { get; set; }

        /// <summary>
        /// Gets or sets the maximum priority of the alarm instance to filter on. This acceptable value shall be between 0 and 65535. Moreover, a lower value indicates a higher priority.
        /// </summary>
        int? PriorityMax { get; set; }
        /// <summary>
        /// Gets or sets the minimum priority of the alarm instance to filter on. This acceptable value shall be between 0 and 65535. Moreover, a lower value indicates a higher priority.
        /// </summary>
        int? PriorityMin { get; set; }

        /// <summary>
        /// Gets or sets maximum acknowledge time of the event to filter. This corresponds to the latest point in time that you want to include in your report.
        /// </summary>
        DateTime? AcknowledgeTimeEnd { get; set; }

        /// <summary>
        /// Gets or sets minimum acknowledge time of the event to filter. This corresponds to the earliest point in time that you want to include in your report.
        /// </summary>
        DateTime? AcknowledgeTimeStart { get; set; }

        /// <summary>
        /// Gets or sets a list of user Guids who acknowledge the alarm to be used as a filter.
        /// </summary>
        List<Guid> AckBy { get; }

        /// <summary>
        /// Gets or sets a list of reason code of alarm acknowledgement to be used as a filter.
        /// </summary>
        List<string> AcknowledgeReasons { get; }

        /// <summary>
        /// Gets or sets maximum investigated time of the event to filter. This corresponds to the latest point in time that you want to include in your report.
        /// </summary>
        DateTime? InvestigatedTimeEnd { get; set; }

        /// <summary>
        /// Gets or sets minimum investigated time of the event to filter. This corresponds to the earliest point in time that you want to include in your report.
        /// </summary>
        DateTime? InvestigatedTimeStart { get; set; }

        /// <summary>
        /// Gets or sets a list of user Guids who investigate the alarm to be used as a filter.
        /// </summary>
        List<Guid> InvestigatedBy { get; }

        /// <summary>
        /// Gets or sets substring word of dynamic context to filter on.
        /// </summary>
        string? DynamicContext { get; set; }

        /// <summary>
        /// Gets or sets dynamic context source string to filter on. This string can be entity GUID "{guid}" or entity name "XXX".
        /// </summary>
        string? DynamicContextSearchMode { get; set; }
    }
}
