using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Provides the map objects of some tile plug-ins, which the default provider then leaves to it.
/// </summary>
public interface ITilePluginMapObjectProvider
{
    /// <summary>
    /// Tells whether the provider shows <paramref name="mapObject"/>.
    /// </summary>
    Task<bool> CanProvideAsync(IMapObject mapObject);
}
