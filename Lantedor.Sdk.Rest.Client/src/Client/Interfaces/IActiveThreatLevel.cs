using System;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents the current status of a threat level within an area.
    /// </summary>
    public interface IActiveThreatLevel : IFieldObject
    {
        /// <summary>
        /// Gets or sets the threat level id.
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the area id for which the threat level is applied.
        /// </summary>
        Guid TargetId { get; set; }
    }
}
