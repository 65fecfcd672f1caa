using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represent a list of alarm instances from a report result.
    /// </summary>
    public interface IAlarmReportResult : IReportResult
    {
        /// <summary>
        /// A generic list with Alarm events from the report result.
        /// </summary>
        List<IAlarmInstance> AlarmInstances { get; }
    }
}
