using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;

namespace Lantedor.Workspace.RestWrappers.Entities;

/// <summary>
/// An intrusion output, as the intrusion widgets handle it.
/// </summary>
public class IntrusionOutputDeviceEntityWrapper : OutputDeviceEntity
{
    /// <summary>
    /// Initializes a new instance of the <see cref="IntrusionOutputDeviceEntityWrapper"/> class
    /// from the output it copies.
    /// </summary>
    public IntrusionOutputDeviceEntityWrapper(IOutputDeviceEntity entity)
        : base(entity)
    {
    }
}
