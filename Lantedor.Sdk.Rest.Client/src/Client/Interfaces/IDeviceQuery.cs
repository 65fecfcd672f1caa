namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a device query
/// </summary>
public interface IDeviceQuery : IEntityQuery
{
    /// <summary>
    /// Gets or sets the physical name
    /// </summary>
    string PhysicalName { get; set; }

    /// <summary>
    /// Gets or sets the physical name order
    /// </summary>
    string PhysicalNameOrder { get; set; }
}
