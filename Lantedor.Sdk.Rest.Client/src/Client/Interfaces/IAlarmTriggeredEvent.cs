using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Event that is raised when an alarm is triggered.
    /// </summary>
    public interface IAlarmTriggeredEvent: IAlarmEvent
    {
        /// <summary>
        /// Gets the moment when the event occurred.
        /// </summary>
        DateTime TriggeredTime { get; set; }
    }
}
