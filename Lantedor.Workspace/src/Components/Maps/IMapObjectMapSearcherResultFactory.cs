using Lantedor.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// Makes the search results of map objects.
/// </summary>
public interface IMapObjectMapSearcherResultFactory
{
    Task<MapObjectMapSearcherResult> CreateAsync(IMapObject mapObject, string title, Distance distance);
}
