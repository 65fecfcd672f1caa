using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A component that makes the views of the map objects it knows; other objects are left to the
/// other builders.
/// </summary>
public interface IMapObjectViewBuilder : IComponent
{
    Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects);
}
