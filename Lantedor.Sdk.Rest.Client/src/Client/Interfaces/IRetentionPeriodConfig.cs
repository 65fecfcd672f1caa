using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Configurations for entries retention period (alarms, incidents, etc...).
    /// </summary>
    public interface IRetentionPeriodConfig : IFieldObject
    {
        /// <summary>
        /// Flag indicating if keeping the Incidents for an indefinite time
        /// </summary>
        bool InfiniteIncidentRetention { get; set; }
        /// <summary>
        /// Get/Set the number of days for which the Incidents will be kept. 
        /// </summary>
        int IncidentRetention { get; set; }

        /// <summary>
        /// Flag indicating if keeping the AuditTrail entries for an indefinite time
        /// </summary>
        bool InfiniteAuditTrailRetention { get; set; }
        /// <summary>
        /// Get/Set the number of days for which the AuditTrail entries will be kept.
        /// </summary>
        int AuditTrailRetention { get; set; }

        /// <summary>
        /// Flag indicating if keeping the archived Alarms for an indefinite time
        /// </summary>
        bool InfiniteArchivedAlarmRetention { get; set; }
        /// <summary>
        /// Get/Set the number of days for which the archived Alarms will be kept.
        /// </summary>
        int ArchivedAlarmRetention { get; set; }

        /// <summary>
        /// Flag to indicate if audit trail logging is enabled
        /// </summary>
        bool EnableAudiTrailLogging { get; set; }

        /// <summary>
        /// Flag indicating whether to delete acknowledged Alert-client messages once the retention period is
        /// reached.
        /// </summary>
        bool AlertClientRetention { get; set; }
    }
}
