using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Args;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Door access point. It points at the Device and the Door. Device can be set, while Door is
/// read-only here.
/// </summary>
public interface IDoorAccessPointEntity : IAccessPointEntity
{
    /// <summary>
    /// Gets or sets the Device
    /// </summary>
    [Field("Device")]
    Guid Device { get; set; }

    /// <summary>
    /// Gets the door
    /// </summary>
    [Field("Door")]
    Guid Door { get; }
}
