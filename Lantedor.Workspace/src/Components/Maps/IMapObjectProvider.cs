using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A component that gives the map objects of a kind of entity shown on a map, finds them by name,
/// and tells when they change.
/// </summary>
public interface IMapObjectProvider : IComponent
{
    /// <summary>Raised when map objects of the provider were added, removed or changed.</summary>
    event EventHandler<InvalidatedEventArgs> Invalidated;

    /// <summary>Gets whether the provider only works on geo-referenced maps.</summary>
    bool RequiresGeoReference { get; }

    /// <summary>
    /// Gets the entity type names (e.g. "Cameras") the provider gives that the user may see.
    /// </summary>
    IEnumerable<string> GetSupportedEntityTypes();

    /// <summary>
    /// Limits the objects given to these entity type names (the map's filter).
    /// </summary>
    void UpdateAllowedEntityType(ISet<string> entityTypes);

    /// <summary>
    /// Gets whether the provider gives objects for the map; a null context checks only the entity
    /// types.
    /// </summary>
    bool IsSupported(IMapContext context);

    /// <summary>Gets the map objects of the map.</summary>
    Task<IList<IMapObject>> QueryAsync(MapContext context, CancellationToken token = default);

    /// <summary>Finds the map objects of the map matching a search.</summary>
    Task<IEnumerable<MapObjectMapSearcherResult>> SearchAsync(MapSearcherContext context, CancellationToken token = default);

    /// <summary>Forgets what the provider keeps of the map.</summary>
    Task ClearAsync();
}
