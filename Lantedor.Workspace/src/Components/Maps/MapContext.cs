using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Maps;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// What the map shows when its objects are queried: the map, the area in view, and optionally the
/// one entity to preview and the providers to ask.
/// </summary>
public sealed class MapContext : IMapContext
{
    public MapContext(Guid mapId, IBounds viewArea, bool isGeoReferenced, Guid previewItem = default, ISet<Type> mapObjectsProviderTypeFilter = null)
    {
        MapId = mapId;
        ViewArea = viewArea;
        IsGeoReferenced = isGeoReferenced;
        PreviewItem = previewItem;
        MapObjectsProviderTypeFilter = mapObjectsProviderTypeFilter;
    }

    /// <inheritdoc />
    public Guid MapId { get; }

    /// <inheritdoc />
    public IBounds ViewArea { get; }

    /// <inheritdoc />
    public bool IsGeoReferenced { get; }

    /// <summary>Gets the entity the map previews, or <see cref="Guid.Empty"/>.</summary>
    public Guid PreviewItem { get; }

    /// <summary>Gets the types of the providers to ask, or null to ask them all.</summary>
    public ISet<Type> MapObjectsProviderTypeFilter { get; }
}
