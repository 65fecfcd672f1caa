/*
 * Answers point-of-interest map searches by sending the query to every IMapObjectProvider
 * registered in the workspace and merging their results. A non-POI search, a null provider
 * collection or a cancelled token returns a MapSearchResults built with true and an empty list.
 * The provider list is fetched from the workspace on every property access, not cached.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Maps.Components.MapSearchers;

internal sealed class EntitiesMapSearcher : global::Lantedor.Workspace.Components.Maps.MapSearcher
{
    private static readonly Guid ComponentId = new Guid("{5765E07D-3BE9-4B00-B9D3-475DF8B122D1}");

    private readonly IWorkspace _workspace;
    private readonly ILogger _logger;

    public override Guid UniqueId => ComponentId;

    /// <summary>
    /// This is re-evaluated on each read, so the null check and the search call each query the
    /// workspace separately.
    /// </summary>
    private IReadOnlyCollection<IMapObjectProvider>? MapObjectProviders => _workspace.Components.Get<IMapObjectProvider>();

    public EntitiesMapSearcher(IWorkspaceSecurityCenterClient scClient, IMapService mapService, IWorkspace workspace, ILogger<EntitiesMapSearcher> logger)
        : base(scClient, mapService)
    {
        _workspace = workspace;
        _logger = logger;
    }

    public override async global::System.Threading.Tasks.Task<MapSearchResults> SearchAsync(MapSearcherContext context, CancellationToken token)
    {
        var mapSearchResults = new List<MapSearcherResult>();

        if (context.Type != MapSearchType.Poi)
            return new MapSearchResults(true, mapSearchResults);

        _logger.LogDebug("Searching map for entity containing '{contextText}'", context.Text);

        if (MapObjectProviders is null)
            return new MapSearchResults(true, mapSearchResults);

        // Every provider gets the same context and token, and the per-provider result lists are
        // flattened into one sequence. SelectMany is lazy, so flattening happens when AddRange
        // enumerates it.
        IEnumerable<MapObjectMapSearcherResult> searchResults = (await MapObjectProviders.AwaitOrCancelAsync(provider => provider.SearchAsync(context, token), token)).SelectMany(results => results);

        // On cancellation, any gathered results are dropped and an empty list is returned.
        if (token.IsCancellationRequested)
            return new MapSearchResults(true, mapSearchResults);

        mapSearchResults.AddRange(searchResults);

        return new MapSearchResults(true, mapSearchResults);
    }
}
