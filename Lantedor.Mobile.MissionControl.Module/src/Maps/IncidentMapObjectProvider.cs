/*
 * Supplies map markers for incidents of entity type MCIncident, placing each at its location
 * entity's map object or at the incident's own geocoordinate. PerformQueryAsync rebuilds the
 * current marker set for a map, and PerformSearchAsync filters that set by text. Both hold the
 * same one-slot semaphore, so a search never reads the dictionary while a query is clearing and
 * refilling it. Afterwards, incident events from the provider add, move or remove single markers
 * and report each change through FireInvalidate. BuildCoordinates is shared by the query and the
 * event handlers. It relies on a lazily built entity monitor and on a 30-minute cache of each
 * map's objects.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using Lantedor.Client;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Pages;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.MissionControl.Maps;

internal sealed class IncidentMapObjectProvider : MapObjectProviderBase
{
    internal static readonly Guid ComponentId = new("{f86820c1-70f7-4b30-b6a4-5526a51c166d}");
    
    protected override ISet<string> SupportedEntityTypes => new HashSet<string> { "MCIncident" };
    
    public override int Priority => -1;

    public override Guid UniqueId => ComponentId;

    public override bool RequiresGeoReference => true;

    /// <summary>
    /// Holds markers from the last query plus later event updates, keyed by incident id.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, IMapObject> _currentMapObjects = new();

    /// <summary>
    /// Stores each map's cache key string so it is formatted once per map id.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, string> _mapCacheKey = new();

    private readonly InMemoryCacheEntryOptions _cacheEntryOptions = new InMemoryCacheEntryOptions()
        .SetAbsoluteExpiration(TimeSpan.FromMinutes(30));

    /// <summary>
    /// An initial and maximum count of 1 makes this a mutex between query and search.
    /// </summary>
    private readonly SemaphoreSlim _mapObjectsSemaphoreSlim = new SemaphoreSlim(1, 1);

    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly IIncidentProvider _provider;
    private readonly IMapService _mapService;
    private readonly ILogger _logger;
    /// <summary>
    /// Built on first use by CreateCache and null until then, which is why ClearAsync and Dispose
    /// null-check it.
    /// </summary>
    private IEntityCacheTask _cacheTask = null!;
    private readonly IMapObjectMapSearcherResultFactory _searchResultFactory;
    private readonly ICache _cache;

    public IncidentMapObjectProvider(
        IWorkspaceSecurityCenterClient securityCenterClient,
        IAllowedEntityTypeService allowedEntityTypeService,
        IIncidentProvider provider,
        IMapService mapService,
        IMapObjectMapSearcherResultFactory searchResultFactory,
        ICache cache,
        ILogger<IncidentMapObjectProvider> logger)
        : base(allowedEntityTypeService)
    {
        _cache = cache;
        _logger = logger;
        _client = securityCenterClient;
        _provider = provider;
        // These three subscriptions are removed again in Dispose.
        _provider.IncidentAdded += OnProviderIncidentAdded;
        _provider.IncidentRemoved += OnProviderIncidentRemoved;
        _provider.IncidentLocationUpdated += OnProviderIncidentLocationUpdated;
        _mapService = mapService;
        _searchResultFactory = searchResultFactory;
    }

    protected override async Task<IList<IMapObject>> PerformQueryAsync(MapContext context,
        CancellationToken token = default)
    {
        // Ensures the entity monitor exists before BuildCoordinates uses it.
        CreateCache();
        Task? semaphoreTask = null;

        try
        {
            // The wait task is kept so finally can tell whether the slot was acquired; a cancelled
            // wait holds nothing and must not be released.
            semaphoreTask = _mapObjectsSemaphoreSlim.WaitAsync(token);
            await semaphoreTask;

            if (token.IsCancellationRequested)
                return [];
            
            // Cleared before loading, so an early return on cancellation hands back only what was
            // added since.
            _currentMapObjects.Clear();

            // Passes true when a preview item is set; in that case only that single incident is
            // fetched below.
            await _provider.InitializeAsync(context.PreviewItem != Guid.Empty).ConfigureAwait(false);
            if (token.IsCancellationRequested)
                return _currentMapObjects.Values.ToList();

            if (context.PreviewItem != Guid.Empty)
                await _provider.GetAsync(context.PreviewItem);
            else
                await _provider.GetAllAsync();

            if (token.IsCancellationRequested) return _currentMapObjects.Values.ToList();

            // Starts one marker build per incident, and all of them are awaited as a group.
            var mapObjectTasks = _provider.Incidents
                .Select(incident => CreateMapObject(context.MapId, incident))
                .ToList();

            var isCancelled = await mapObjectTasks.AwaitOrCancelAsync(token);
            if (isCancelled)
                return _currentMapObjects.Values.ToList();

            // Incidents whose coordinates cannot be resolved yield null and are dropped here.
            List<McIncidentMapObject> mapObjects = mapObjectTasks
                .Select(task => task.Result)
                .Where(mapObject => mapObject is not null)
                .ToList()!;

            // TryAdd keeps the first marker for each id, so a duplicate id does not overwrite it.
            foreach (var mapObject in mapObjects)
                _currentMapObjects.TryAdd(mapObject.GuidValue, mapObject);
        }
        catch (Exception ex)
        {
            // A failure is only logged, and the method still returns whatever markers the
            // dictionary holds.
            _logger.LogError(ex, "IncidentMapObjectProvider.QueryAsync failed.");
        }
        finally
        {
            // Releases the semaphore only if the wait succeeded, keeping its count from rising
            // above 1.
            if (semaphoreTask?.IsCompletedSuccessfully == true)
                _mapObjectsSemaphoreSlim.Release();
        }

        return _currentMapObjects.Values.ToList();
    }

    protected override async Task<IEnumerable<MapObjectMapSearcherResult>> PerformSearchAsync(
        MapSearcherContext context,
        CancellationToken token = default)
    {
        List<MapObjectMapSearcherResult> searcherResults = [];

        Task? semaphoreTask = null;

        try
        {
            semaphoreTask = _mapObjectsSemaphoreSlim.WaitAsync(token);
            await semaphoreTask;

            if (token.IsCancellationRequested)
                return searcherResults;

            // Matches the text case-insensitively as a substring of the name or display id. An
            // empty text matches every marker, because IndexOf of an empty string returns 0.
            foreach (var incidentMapObject in _currentMapObjects.Values.OfType<IMcIncidentMapObject>().Where(i =>
                         i.Incident.Name.IndexOf(context.Text, StringComparison.OrdinalIgnoreCase) >= 0 ||
                         i.Incident.DisplayId.IndexOf(context.Text, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                // Distance from the user's current location to the marker, which the result
                // factory receives.
                var distance = GeoTools.GetDistance(context.CurrentLocation,
                    new GeoCoordinate(incidentMapObject.Latitude, incidentMapObject.Longitude));

                // The label joins name and display id with no space, so name "Fire" and id "12"
                // give "Fire(12)".
                var result = await _searchResultFactory.CreateAsync(incidentMapObject,
                    $"{incidentMapObject.Incident.Name}({incidentMapObject.Incident.DisplayId})",
                    distance);

                searcherResults.Add(result);

                // Checked after each result, so a cancelled search returns the results built so
                // far.
                if (token.IsCancellationRequested)
                    return searcherResults;
            }
        }
        finally
        {
            if (semaphoreTask?.IsCompletedSuccessfully == true)
                _mapObjectsSemaphoreSlim.Release();
        }

        return searcherResults;
    }

    public override Task ClearAsync()
    {
        // There is nothing to reset if no query or lookup has built the monitor yet.
        return _cacheTask?.ResetAsync() ?? Task.CompletedTask;
    }

    private void CreateCache()
    {
        _cacheTask ??= _client.BuildEntityMonitor();
    }

    private void OnProviderIncidentRemoved(object? sender, Guid incidentId)
    {
        // Removal needs only the id, so a marker built from the id alone describes what to drop.
        FireInvalidate(new InvalidatedEventArgs(toRemove: new McIncidentMapObject(incidentId).ObjectToList()));
        _currentMapObjects.TryRemove(incidentId, out _);
    }

    private async void OnProviderIncidentAdded(object? sender, IncidentItem incident)
    {
        // Markers can only be placed on a loaded map; earlier events are ignored, and the incident
        // appears on the next query.
        if (_mapService?.IsLoaded != true)
            return;

        var mapObject = await CreateMapObject(await _mapService.GetMapIdAsync(), incident);
        if (mapObject is not null)
        {
            FireInvalidate(new InvalidatedEventArgs(mapObject.ObjectToList()));
            _currentMapObjects.TryAdd(incident.Id, mapObject);
        }
    }

    private async Task<McIncidentMapObject?> CreateMapObject(Guid mapId, IncidentItem incident)
    {
        McIncidentMapObject? incidentMapObject = null;
        // Null coordinates mean the incident cannot be shown on this map, so no marker is made.
        var coordinates = await BuildCoordinates(incident, mapId);
        
        if (coordinates is not null)
            incidentMapObject = new McIncidentMapObject(incident, coordinates);

        return incidentMapObject;
    }

    private async Task<GeoCoordinate?> BuildCoordinates(IncidentItem incident, Guid mapId)
    {
        IMapObject? entityMapObject = null;
        GeoCoordinate? result = null;

        if (incident.LocationEntity is null)
        {
            return null;
        }

        // For an area location, the incident shows only when it is the current map's area. The
        // position then comes solely from the incident's GeoCoordinate, and is null without one.
        if (incident.LocationEntity is IAreaEntity)
        {
            var incidentAreaId = await _mapService.GetAreaIdForCurrentMapAsync();
            if (incidentAreaId != incident.LocationEntity.Id)
            {
                return null;
            }
        }
        else
        {
            // Event handlers can reach this point before any query, so the monitor is created on
            // demand.
            CreateCache();

            // First looks for a map object in the map service's cache that already links to the
            // location entity.
            entityMapObject =
                (await _mapService.QueryCacheAsync(e => e.Link == incident.LocationEntity.Id))
                .FirstOrDefault();
            if (entityMapObject is not null)
            {
                if (!entityMapObject.Link.HasValue)
                {
                    return null;
                }

                var linkedElement =
                    await _cacheTask.GetEntityAsync<IEntity>(entityMapObject.Link.Value);
                if (linkedElement is null)
                {
                    return null;
                }

                var linkedMaps = await linkedElement.GetLinkedMapsAsync();

                // Avoid incidents from other maps (it can happen.)
                if (linkedMaps is null || linkedMaps.FirstOrDefault(e => e.Id == mapId) is null)
                {
                    return null;
                }
            }
            else // still allow to consider incidents that do not have a custom location
            {
                // Fallback path: scans the map's own object list for an object linked to the
                // location entity.
                if (!_mapCacheKey.TryGetValue(mapId, out var mapCacheKey))
                {
                    mapCacheKey = $"MapObjectList{mapId}";
                    _mapCacheKey.TryAdd(mapId, mapCacheKey);
                }

                // Each map's object list is cached for 30 minutes from creation, under a key such
                // as "MapObjectList" followed by the map id.
                var mapObjects = await _cache.GetOrCreateAsync(mapCacheKey, async () =>
                {
                    // Asked before GetEntityAsync, so the answer reflects whether the map was held
                    // before this fetch.
                    var containsMapInCache = await _cacheTask.ContainsEntityAsync(mapId);

                    var map = await _cacheTask.GetEntityAsync<IMobileMapEntity>(mapId);

                    if (map is null)
                        return ReadOnlyCollection<IMobileMapObject>.Empty;

                    // Only a map not yet held registers this watcher. When the map's object
                    // relations change, it drops the cached list so the next lookup reloads it.
                    if (!containsMapInCache)
                    {
                        await _cacheTask.DetectRelationChangeAsync(
                            () => map.GetMapObjectsAsync(true, null), null, (_, _) => _cache.RemoveAsync(mapCacheKey));
                    }

                    return await map.GetMapObjectsAsync(true);
                }, _cacheEntryOptions);

                // Avoid incidents from other maps (it can happen.)
                entityMapObject = mapObjects.FirstOrDefault(m => m.Link == incident.LocationEntity.Id);
            }
        }

        // A found map object's position wins over the incident's own coordinate. With an object at
        // (45.5, -73.6) and an incident at (45.0, -73.0), the marker goes to (45.5, -73.6).
        if (incident.GeoCoordinate is not null || entityMapObject is not null)
            result = new GeoCoordinate(
                entityMapObject?.Latitude ?? incident.GeoCoordinate!.Latitude,
                entityMapObject?.Longitude ?? incident.GeoCoordinate!.Longitude);

        return result;
    }

    private async void OnProviderIncidentLocationUpdated(object? sender, IncidentItem incident)
    {
        if (_mapService?.IsLoaded != true)
            return;

        var mapId = await _mapService.GetMapIdAsync();
        // A known marker is moved in place or dropped; an unknown incident may gain a new marker.
        if (_currentMapObjects.TryGetValue(incident.Id, out var mo))
        {
            var coordinates = await BuildCoordinates(incident, mapId);
            if (coordinates is not null)
            {
                ((McIncidentMapObject)mo).UpdateCoordinates(coordinates);
                // Coordinates are updated on the existing object and reported as a modification,
                // not as a remove and re-add.
                FireInvalidate(new InvalidatedEventArgs(toModify: mo.ObjectToList()));
            }
            else
            {
                // The incident no longer resolves on this map, so its marker is withdrawn.
                FireInvalidate(new InvalidatedEventArgs(toRemove: mo.ObjectToList()));
                _currentMapObjects.TryRemove(incident.Id, out _);
            }
        }
        else
        {
            // Covers incidents that had no position before and now resolve to one.
            var newMapObject = await CreateMapObject(mapId, incident);
            if (newMapObject is not null)
            {
                FireInvalidate(new InvalidatedEventArgs(toAdd: newMapObject.ObjectToList()));
                _currentMapObjects.TryAdd(incident.Id, newMapObject);
            }
        }
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            // Unsubscribing stops the provider from invoking handlers on a disposed instance.
            if (_provider != null!)
            {
                _provider.IncidentAdded -= OnProviderIncidentAdded;
                _provider.IncidentRemoved -= OnProviderIncidentRemoved;
                _provider.IncidentLocationUpdated -= OnProviderIncidentLocationUpdated;
            }

            // The entity monitor is disposed only if it was ever built.
            _cacheTask?.Dispose();
        }

        base.Dispose(isDisposing);
    }
}
