/*
 * Narrows a map's objects to the tile plugin objects whose tile plugin entity has a given context
 * id. GetAllMapObjects loads the map entity and its objects, passing on the minimize flag and
 * optional filter. The public method then keeps objects with entity type name "TilePlugins", loads
 * their entities by the Guids in each object's Link, and keeps objects whose Link matches an
 * entity with that context. An empty list comes back when cancellation was requested before
 * loading or after it, or when no tile plugin objects exist.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Mobile.Sipelia.Maps;

internal sealed class ContextualTilePluginMapObjectProvider : IContextualTilePluginMapObjectProvider
{
    private readonly IWorkspaceSecurityCenterClient _scClient;
    public ContextualTilePluginMapObjectProvider(IWorkspaceSecurityCenterClient scClient)
    {
        _scClient = scClient;
    }

    public async Task<IEnumerable<IMapObject>> GetContextualTilePluginMapObjectsAsync(Guid contextId, Guid mapId, bool minimize, CancellationToken token = default,
        List<Guid> filter = null)
    {
        if (token.IsCancellationRequested)
        {
            return new List<IMapObject>();
        }
        var allMapObjects = await GetAllMapObjects(mapId, minimize, filter, token);
        var allTilePluginMapObjects = allMapObjects.Where(mapObject => mapObject.GetEntityTypeName() == "TilePlugins").ToList();

        // This query is deferred, so the Any check below runs it and GetEntitiesAsync runs it
        // again.
        var allTilePluginGuids = allTilePluginMapObjects.Select(mapObject => (Guid)mapObject.Link);

        if (token.IsCancellationRequested || !allTilePluginGuids.Any())
        {
            return new List<IMapObject>();
        }
        var tilePlugins = await _scClient.GetEntitiesAsync<ITilePluginEntity>(allTilePluginGuids);

        // Both this filter and the one below are deferred, so the returned sequence is computed
        // when the caller enumerates it, with one scan of the entities per map object.
        var retrievedIntercomEntities =
            tilePlugins.Where(tp => tp.ContextId == contextId);

        var retrievedIntercomMapObjects = allTilePluginMapObjects.Where(mapObject =>
            retrievedIntercomEntities.Any(intercom => intercom.Id == mapObject.Link));
        return retrievedIntercomMapObjects;

    }

    private async Task<IList<IMapObject>> GetAllMapObjects(Guid mapId, bool minimize,
        List<Guid> filter = null, CancellationToken token = default)
    {
        var map = await _scClient.GetEntityAsync<IMobileMapEntity>(mapId, token, "Id");
        // A map that isn't found yields an empty list instead of an exception.
        if (map != null)
        {
            return (await map.GetMapObjectsAsync(minimize, filter)).Cast<IMapObject>().ToList();
        }
        else
        {
            return Enumerable.Empty<IMapObject>().ToList();
        }
    }
}
