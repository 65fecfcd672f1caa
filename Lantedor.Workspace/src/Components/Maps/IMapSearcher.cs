using Lantedor.Mobile.Interfaces.Maps;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// Finds places or objects for the search of the map.
/// </summary>
public interface IMapSearcher : IComponent
{
    Task<MapSearchResults> SearchAsync(MapSearcherContext context, CancellationToken token);
}
