using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Event raised at an access point that carries a credential status.
/// </summary>
public interface ICredentialStatusEvent : ITimezoneEvent
{
    /// <summary>
    /// Gets or sets the AccessPointGuid
    /// </summary>
    Guid AccessPointGuid { get; set; }

    /// <summary>
    /// Gets or sets the AccessPointGuidDesc
    /// </summary>
    string AccessPointGuidDesc { get; set; }

    /// <summary>
    /// Gets or sets the DoorSideGuid
    /// </summary>
    Guid DoorSideGuid { get; set; }

    /// <summary>
    /// Gets or sets the DoorSideGuidDesc
    /// </summary>
    string DoorSideGuidDesc { get; set; }

    /// <summary>
    /// Gets or sets the DoorSideGuidType
    /// </summary>
    string DoorSideGuidType { get; set; }
}
