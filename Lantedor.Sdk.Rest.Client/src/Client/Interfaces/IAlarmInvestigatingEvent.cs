using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Event that is raised when a user adds or removes the Investigating status from an alarm
    /// </summary>
    public interface IAlarmInvestigatingEvent : IAlarmEvent
    {
        /// <summary>
        /// Gets the user who investigated the alarm.
        /// </summary>
        Guid InvestigatedBy { get; set; }

        /// <summary>
        /// Gets the investigation description of the alarm.
        /// </summary>
        string InvestigatedByDesc { get; set; }

        /// <summary>
        /// Gets the investigation type of the alarm.
        /// </summary>
        string InvestigatedByType { get; set; }
    }
}
