using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Args;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Device entity. DeviceType, PhysicalName, UniqueId and Unit are read-only here, so only
/// IsDisabled can be changed through this interface.
/// </summary>
public interface IDeviceEntity : IEntity
{
    /// <summary>
    /// Gets the device type GUID
    /// </summary>
    [Field("DeviceType")]
    string DeviceType { get; }

    /// <summary>
    /// Gets or sets If a device entity is disabled
    /// </summary>
    [Field("IsDisabled")]
    bool IsDisabled { get; set; }

    /// <summary>
    /// Gets the physical name
    /// </summary>
    [Field("PhysicalName")]
    string PhysicalName { get; }

    /// <summary>
    /// Gets the unique id
    /// </summary>
    [Field("UniqueId")]
    string UniqueId { get; }

    /// <summary>
    /// Gets the unit
    /// </summary>
    [Field("Unit")]
    System.Guid Unit { get; }

    /// <summary>
    /// Get the access point (that can be a mix of type IReaderEntity or IDoorAccessPointEntity) as <see cref="ObservableCollection{IEntity}"/>, asynchronously. You need to cast it.
    /// </summary>
    /// <param name="query">The device query <seealso cref="IDeviceQuery"/></param>
    /// <returns></returns>
    Task<ObservableCollection<IEntity>> GetAccessPointAsync(IQueryFilter query = null);

    /// <summary>
    /// Gets the members  as <see cref="ObservableCollection{IEntity}"/>, asynchronously. You need to cast it.
    /// </summary>
    /// <param name="query">The device query <seealso cref="IDeviceQuery"/></param>
    /// <returns></returns>
    Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);
}
