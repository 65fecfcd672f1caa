using Lantedor.Sdk.Rest.Client.Client.Args;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Manages custom entities. The descriptors it returns are what
/// ICustomEntity.CustomEntityTypeDescriptorId refers to.
/// </summary>
public interface ICustomEntitiesManager : IEntityManager
{
    /// <summary>
    /// Gets the list of local custom entities type as <see cref="ObservableCollection{ICustomEntityTypeDescriptor}"/>, asynchronously.
    /// </summary>
    /// <returns></returns>
    Task<ObservableCollection<ICustomEntityTypeDescriptor>> GetTypeDescriptorsAsync();
}
