using System;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Alarm acknowledged event
    /// </summary>
    public interface IAlarmAcknowledgedEvent : IAlarmEvent, IFieldObject
    {
        /// <summary>
        /// Gets or sets acknowledge by guid
        /// </summary>
        Guid AckBy { get; set; }

        /// <summary>
        /// Gets or sets acknowledge by description.
        /// </summary>
        string AckByDesc { get; set; }

        /// <summary>
        /// Gets or sets acknowledge by type.
        /// </summary>
        string AckByType { get; set; }

        /// <summary>
        /// Gets or sets the reason of the alarm acknowledge.
        /// </summary>
        int AckReason { get; set; }
    }
}
