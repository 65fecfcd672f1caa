/*
 * Map provider that shows intercom tile plugins as map pins. A query asks the contextual
 * tile-plugin provider for plugins on the current map whose context id matches the intercom
 * context, and wraps each one as an IntercomMapObject that carries this provider's id and the
 * plugin link. Each query also registers a relation-change watch on the map entity; when the watch
 * fires, InvalidateMapObjects compares the fresh list with the map service cache and raises a
 * single invalidation event. CanProvideAsync and FilterIntercomMapObject apply the same context
 * test to individual objects.
 */
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;

namespace Lantedor.Mobile.Sipelia.Maps;

internal sealed class IntercomMapObjectProvider :
    MapObjectProviderBase, IIntercomMapObjectProvider
{
    private readonly IEntityCacheTask _cacheTask;
    private readonly IContextualTilePluginMapObjectProvider _contextualTilePluginProvider;
    private readonly ILogger _logger;
    private readonly IMapService _mapService;
    private readonly Guid _intercomContextId = Guid.Parse("{e6331e7e-f542-4d7d-bdc3-80efe14860ca}");
    
    /// <summary>
    /// Provider id stamped on every IntercomMapObject; Provided and the cache query in
    /// InvalidateMapObjects use it to recognise this provider's objects.
    /// </summary>
    private static readonly Guid ComponentId = new Guid("{CB5D3C22-6107-45E0-872E-C69513C8256A}");
    
    public IntercomMapObjectProvider(
        ILogger<IIntercomMapObjectProvider> logger,
        IMapService mapService,
        IWorkspaceSecurityCenterClient scClient,
        IAllowedEntityTypeService allowedEntityTypeService,
        IContextualTilePluginMapObjectProvider contextualTilePluginProvider)
        : base(allowedEntityTypeService)
    {
        _logger = logger;
        _mapService = mapService;
        _cacheTask = scClient.BuildEntityMonitor(1000, 10000, null);
        
        // Registers tile plugins with their ContextId field, so cached entities expose the value
        // that CanProvideAsync compares against the intercom context.
        _cacheTask.AddEntityTypeMask("TilePlugins",  new FieldList("ContextId"));
        
        _contextualTilePluginProvider = contextualTilePluginProvider;
    }

    public override bool RequiresGeoReference => false;

    public override Guid UniqueId => ComponentId;

    protected override ISet<string> SupportedEntityTypes =>
        new HashSet<string>(["TilePlugins"]);

    protected override async Task<IList<IMapObject>> PerformQueryAsync(
        MapContext context, CancellationToken token = default)
    {
        // The watch is registered before fetching, so later relation changes on this map lead to
        // InvalidateMapObjects.
        await ListenToAnyMapObjectInvalidationAsync(context.MapId, token: token);
        
        if (token.IsCancellationRequested)
        {
            return new List<IMapObject>();
        }
                
        var mapObjects = await _contextualTilePluginProvider.GetContextualTilePluginMapObjectsAsync(
            _intercomContextId,
            context.MapId,
            minimize: true,
            token: token);
        
        var result = new List<IMapObject>();
        if (mapObjects.Any(_ => true))
            result.AddRange(mapObjects.Select(mo => new IntercomMapObject(UniqueId, mo, mo.Link.Value)));

        return result;
    }
    
    private async Task ListenToAnyMapObjectInvalidationAsync(Guid mapId, CancellationToken token = default)
    {
        if (token.IsCancellationRequested)
        {
            return;
        }

        // Loads the map entity from the monitor, then returns quietly if cancellation arrived
        // during the load.
        var map = await _cacheTask.GetEntityAsync<IMobileMapEntity>(mapId, true);

        if (token.IsCancellationRequested)
        {
            return;
        }

        // The delegate reads the map's object relations; when the monitor sees them change, the
        // whole intercom set for this map is recomputed, whichever relation changed.
        await _cacheTask.DetectRelationChangeAsync(
            () => map.GetMapObjectsAsync(true, null),
            null,
            async (_,_) => {
                await InvalidateMapObjects(mapId);
            });
    }
    
    public static bool Provided(IEntityMapObject mapObject) =>
        mapObject.ProviderId == ComponentId;

    /// <summary>
    /// Uses the map service's current map, not a map argument, and keeps only input objects that
    /// also appear among that map's intercom plugins under the objects' own equality, then wraps
    /// them.
    /// </summary>
    public async Task<IList<IntercomMapObject>> FilterIntercomMapObject(
        IList<IMapObject> mapObjects)
    {
        var intercomMapObjects = await _contextualTilePluginProvider.GetContextualTilePluginMapObjectsAsync(
            _intercomContextId, 
            _mapService.CurrentContext.MapId, true);
        
        var intersect = intercomMapObjects.Intersect(mapObjects).ToList();

        var result = intersect.Select(mo => new IntercomMapObject(UniqueId, mo, mo.Link.Value))
            .ToList();

        return result!;
    }
    
    private async Task InvalidateMapObjects(Guid mapId, CancellationToken token = default)
    {
        var toAdd = new List<IMapObject>();
        var toRemove = new List<IMapObject>();
        var toInvalidate = new List<IMapObject>();
        var map = await _cacheTask?.GetEntityAsync<Client.Model.MobileMapEntity>(mapId, true);
        
        if (map is not null)
        {
            var mapObjects = await _contextualTilePluginProvider.GetContextualTilePluginMapObjectsAsync(
                _intercomContextId,
                map.Id,
                minimize: true,
                token: token);

            if (mapObjects is not null)
            {
                // Ids of the intercom plugins now on the map; any cached object whose id is
                // missing here is removed.
                var mapObjectIds = new List<Guid>(mapObjects.Select(x => x.GuidValue)!);
                
                // Every cached object from this provider, keyed by GuidValue; ToDictionary throws
                // if two cached objects share an id.
                var existingMapObjects = (await _mapService.QueryCacheAsync(x => true, UniqueId, cancellationToken: token))
                    .ToDictionary(item => item.GuidValue);
                
                foreach (KeyValuePair<Guid,IMapObject> mapObjectKeyPair in existingMapObjects)
                {
                    if (!mapObjectIds.Contains(mapObjectKeyPair.Key))
                    {
                        toRemove.Add(mapObjectKeyPair.Value);
                    }
                }

                // Example: cache {A, B} and fresh list {B moved, C} give: remove A, add C, and
                // update B in place with its new coordinates and invalidate it.
                foreach (var obj in mapObjects)
                {
                    if (!existingMapObjects.TryGetValue(obj.GuidValue, out var mapObjectToModify))
                    {
                        toAdd.Add(new IntercomMapObject(UniqueId, obj, obj.Link.Value));
                    }
                    else {
                        // Only a change of latitude or longitude counts as a modification; other
                        // differing fields leave the cached object untouched.
                        if (!mapObjectToModify.Latitude.Equals(obj.Latitude) ||
                            !mapObjectToModify.Longitude.Equals(obj.Longitude))
                        {
                            mapObjectToModify.Latitude = obj.Latitude;
                            mapObjectToModify.Longitude = obj.Longitude;

                            toInvalidate.Add(mapObjectToModify);
                        }
                    }
                }
            }
        }

        // No event is raised when nothing changed, which includes the case where the map or the
        // plugin list could not be loaded.
        if (toAdd.Count > 0 || toRemove.Count > 0 || toInvalidate.Count > 0)
        {
            FireInvalidate(new InvalidatedEventArgs(toAdd, toRemove, toInvalidate));
        }
    }
    
    public async Task<bool> CanProvideAsync(IMapObject mapObject)
    {
        bool canProvide;
        // Null objects, objects without a link and entity types other than TilePlugins are
        // rejected before any cache lookup.
        if (mapObject is null || 
            mapObject.Link is null || 
            !SupportedEntityTypes.Contains(mapObject.GetEntityTypeName()))
        {
            return false;
        }

        try
        {
            // Resolves the linked tile plugin through the monitor; any lookup exception is logged
            // and answered with false.
            var camera = await _cacheTask.GetEntityAsync<ITilePluginEntity>(mapObject.Link.Value);
            canProvide = camera?.ContextId == _intercomContextId;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured when trying to evaluate an entity");
            canProvide = false;
        }
            
        return canProvide;
    }
}
