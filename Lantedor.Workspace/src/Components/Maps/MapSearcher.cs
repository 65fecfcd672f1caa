using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// Base of the map searchers: they search through the Security Center client and the map.
/// </summary>
public abstract class MapSearcher : IMapSearcher
{
    protected MapSearcher(IWorkspaceSecurityCenterClient scClient, IMapService mapService)
    {
        WorkspaceSecurityCenterClient = scClient;
        MapService = mapService;
    }

    /// <inheritdoc />
    public abstract Guid UniqueId { get; }

    /// <inheritdoc />
    public virtual int Priority => 0;

    protected IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient { get; }

    protected IMapService MapService { get; }

    /// <inheritdoc />
    public abstract Task<MapSearchResults> SearchAsync(MapSearcherContext context, CancellationToken token);

    public virtual void Dispose()
    {
    }
}
