using System;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a mapping between an access point group and a threat level.
    /// </summary>
    public interface IAccessPointGroupThreatLevelMapping : IFieldObject
    {
        /// <summary>
        /// Gets or sets the access point group id.
        /// </summary>
        Guid AccessPointGroupId { get; set; }

        /// <summary>
        /// Gets or sets the threat level id.
        /// </summary>
        Guid ThreatLevelId { get; set; }

        /// <summary>
        /// Gets or sets the additional information.
        /// </summary>
        string XmlInfo { get; set; }
    }
}
