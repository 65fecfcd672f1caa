/*
 * Supplies map objects for mobile application entities and keeps them current from server events.
 * A query loads the map's dynamic objects of the "Applications" type. It drops those at (0,0), the
 * current mobile application, and stopped applications when offline users are hidden, then refills
 * a buffer keyed by entity Guid. Search scans a copy of that buffer. Update events either change
 * buffered objects or add new ones, and queue them in added or invalidated lists that a debouncer
 * flushes in one FireInvalidate call. The buffer is locked on itself, and the pending lists are
 * guarded by _changesLock.
 */
using CommunityToolkit.Diagnostics;
using Lantedor.Client;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Client.Model.Event;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Maps.Interfaces;
using Lantedor.Mobile.Maps.PersistentSettings;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;
using MapObject = Lantedor.Sdk.Rest.Client.Client.Model.MapEntity.MapObject;

namespace Lantedor.Mobile.Maps.Components.MapObjectProviders;

[PrivilegeUsage("ED662EA4-57E3-4DF5-BBB2-6E9FC5FBBF93")]
internal sealed class MobilesMapObjectProvider : MapObjectProviderBase
{
    /// <summary>
    /// Returned as UniqueId and passed to every MobileMapObject this provider creates.
    /// </summary>
    private static readonly Guid ComponentId = new Guid("{6F398FC9-17F0-4070-90F2-27D7A2763CDE}");
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    /// <summary>
    /// Objects currently shown, keyed by entity Guid: each completed query replaces the contents,
    /// and update events for unknown entities add to them.
    /// </summary>
    private readonly Dictionary<Guid, MobileMapObject> _buffer = new();
    /// <summary>
    /// Changes queued since the last flush; both lists are guarded by _changesLock and emptied by
    /// OnPerformUpdates.
    /// </summary>
    private readonly List<IMapObject> _invalidated = new();
    private readonly List<IMapObject> _added = new();
    private readonly object _changesLock = new();
    private readonly IMapObjectMapSearcherResultFactory _searchResultFactory;
    private readonly IMapService _mapService;
    private readonly IMapsPersistentSettings _mapsPersistentSettings;
    /// <summary>
    /// Set to null on dispose, so late Trigger calls use ?. and do nothing.
    /// </summary>
    private Debouncer? _debouncer;
    private IEntityCacheTask? _cacheTask;

    /// <summary>
    /// A new set is built on every access.
    /// </summary>
    protected override ISet<string> SupportedEntityTypes => new HashSet<string> { "Applications" };
    public override int Priority => 10;
    public override Guid UniqueId => ComponentId;
    public override bool RequiresGeoReference => true;

    public MobilesMapObjectProvider(IWorkspaceSecurityCenterClient scClient, IAllowedEntityTypeService allowedEntityTypeService, IMapObjectMapSearcherResultFactory searchResultFactory, IMapService mapService, IMapsPersistentSettings mapsPersistentSettings) : base(allowedEntityTypeService)
    {
        _workspaceSecurityCenterClient = scClient;

        // Created before subscribing to EventReceived so an event arriving right after
        // subscription already finds a debouncer to trigger.
        _debouncer = new Debouncer(false, OnPerformUpdates, 1000, 1000);

        _workspaceSecurityCenterClient.EventReceived += OnEventReceived;
        // Kept only so ClearAsync can reset it and Dispose can release it.
        _cacheTask = _workspaceSecurityCenterClient.BuildEntityMonitor(1000, 10000);
        _searchResultFactory = searchResultFactory;
        _mapService = mapService;
        _mapsPersistentSettings = mapsPersistentSettings;
    }

    /// <summary>
    /// Returns an empty list without touching the buffer if cancelled before filtering ends;
    /// otherwise the buffer is cleared and refilled, dropping objects that events added earlier but
    /// the query did not return.
    /// </summary>
    protected override async Task<IList<IMapObject>> PerformQueryAsync(MapContext context, CancellationToken token = default)
    {
        List<IMapObject> result = new List<IMapObject>();

        // Only the Id property is requested, which is enough to ask the map for its dynamic
        // objects.
        var map = await _workspaceSecurityCenterClient.GetEntityAsync<MobileMapEntity>(context.MapId, new[] { "Id" });

        if (token.IsCancellationRequested) return result;
        var mapObjects = await map.GetDynamicMapObjectsAsync(["Applications"]);
        if (token.IsCancellationRequested) return result;

        if (mapObjects != null)
        {
            var validMapObjects = await FetchValidMobileMapObjectsAsync(mapObjects, token);
            if (token.IsCancellationRequested) return result;
            lock (_buffer)
            {
                _buffer.Clear();
                foreach (var filteredMapObject in validMapObjects)
                {
                    // Dictionary.Add throws if two filtered objects share a Guid.
                    _buffer.Add(filteredMapObject.GuidValue, filteredMapObject);
                    result.Add(filteredMapObject);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Works only on buffered objects, so results reflect the last query plus later event
    /// additions. The name is lowercased but context.Text is used as is, so matching ignores case
    /// only when the text is already lowercase.
    /// </summary>
    protected override async Task<IEnumerable<MapObjectMapSearcherResult>> PerformSearchAsync(MapSearcherContext context, CancellationToken token = default)
    {
        List<MapObjectMapSearcherResult> searcherResults = new List<MapObjectMapSearcherResult>();
        IEnumerable<MobileMapObject> mapObjects = new List<MobileMapObject>();
        lock (_buffer)
        {
            // Copied under the lock so the awaits on the result factory run without holding it.
            mapObjects = _buffer.Values.ToList();
        }
        foreach (var mapObject in mapObjects)
        {
            if (!AllowedEntityTypes.Contains(mapObject.GetEntityTypeName()))
                continue;

            // Stricter than HasValidPosition: an object at latitude 0, longitude 12.5 passes the
            // query filter but is skipped here.
            if (mapObject.Latitude == 0 || mapObject.Longitude == 0)
                continue;
            var entityName = mapObject.Name?.ToLowerInvariant();
            if (string.IsNullOrEmpty(entityName))
                continue;

            if (entityName.Contains(context.Text))
            {
                var distance = GeoTools.GetDistance(context.CurrentLocation, new GeoCoordinate(mapObject.Latitude, mapObject.Longitude));
                var result = await _searchResultFactory.CreateAsync(mapObject, mapObject.Name, distance);
                searcherResults.Add(result);
                // Cancellation is checked only after a match, so a scan with no matches runs to
                // the end.
                if (token.IsCancellationRequested)
                {
                    return searcherResults;
                }
            }
        }
        return searcherResults;
    }

    /// <summary>
    /// Resets only the entity monitor; the buffer and pending changes are kept.
    /// </summary>
    public override async Task ClearAsync()
    {
        if (_cacheTask != null)
        {
            await _cacheTask.ResetAsync();
        }
    }

    /// <summary>
    /// Processes objects concurrently, so the shared list is locked on each add and its order need
    /// not follow the input. A failure on one object is traced, unless cancelled, and only that
    /// object is left out.
    /// </summary>
    private async Task<IEnumerable<MobileMapObject>> FetchValidMobileMapObjectsAsync(IEnumerable<IMobileMapObject> mobileMapObjects, CancellationToken token)
    {
        List<MobileMapObject> validMobileMapObjects = new List<MobileMapObject>();

        await mobileMapObjects.AsyncParallelForEach(async mobileMapObject =>
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                // Cheap checks come first so PrefetchEntityAsync runs only for candidates; the
                // prefetch must precede ShouldMobileMapObjectBeIncluded because that reads Entity.
                if (HasValidPosition(mobileMapObject) && !IsCurrentMobileUser(mobileMapObject))
                {
                    var validMobileMapObject = new MobileMapObject(UniqueId, mobileMapObject);
                    await validMobileMapObject.PrefetchEntityAsync(_mapService);

                    if (ShouldMobileMapObjectBeIncluded(validMobileMapObject))
                    {
                        lock (validMobileMapObjects)
                            validMobileMapObjects.Add(validMobileMapObject);
                    }
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                if (!token.IsCancellationRequested)
                {
                    Application.Current.Trace($"An error has occurred while {nameof(FetchValidMobileMapObjectsAsync)} for {mobileMapObject.GuidValue}", ex, sender: this);
                }
            }
        });

        return validMobileMapObjects;
    }

    /// <summary>
    /// Includes only objects whose Entity is an IMobileApplicationEntity; anything else, null
    /// included, is excluded. With MapFilterShowOfflineUsers false, RunningState "NotRunning"
    /// excludes the object; any other state is kept.
    /// </summary>
    private bool ShouldMobileMapObjectBeIncluded(MobileMapObject validMobileMapObject)
    {
        if (validMobileMapObject.Entity is IMobileApplicationEntity app)
        {
            var runningState = app.RunningState;
            if (!_mapsPersistentSettings.MapFilterShowOfflineUsers && (runningState == "NotRunning"))
                return false;
            return true;
        }

        return false;
    }

    private bool HasValidPosition(IMapObject mo)
    {
        // Only the exact point (0,0) counts as no position.
        return !(mo.Latitude == 0 && mo.Longitude == 0);
    }

    /// <summary>
    /// Compares the object's Guid with the client's MobileApplicationId, both read null-safely.
    /// </summary>
    private bool IsCurrentMobileUser(IMapObject mapObject)
    {
        var mapObjectGuid = mapObject?.GuidValue;
        var scEntityGuid = _workspaceSecurityCenterClient?.MobileApplicationId;
        return mapObjectGuid == scEntityGuid;
    }

    /// <summary>
    /// Objects not in the buffer keep update true and are passed on with a null mapObject to be
    /// added. Buffered objects are updated only for a non-empty differing name or a changed
    /// latitude or longitude, so a change in heading or running state alone is ignored.
    /// </summary>
    private void OnEventReceived(object? sender, EventReceivedArgs e)
    {
        if (e.Event.EventType == "MapObjectUpdateEvent")
        {
            if (e.Event is MapObjectUpdateEvent mapObjectUpdateEvent)
            {
                bool update = true;
                MobileMapObject? mapObject;
                lock (_buffer)
                {
                    if (_buffer.TryGetValue(mapObjectUpdateEvent.SourceEntity, out mapObject))
                    {
                        update = !string.IsNullOrEmpty(mapObjectUpdateEvent.SourceEntityDesc) && mapObject.Name != mapObjectUpdateEvent.SourceEntityDesc;
                        update |= mapObjectUpdateEvent.Latitude != mapObject.Latitude || mapObjectUpdateEvent.Longitude != mapObject.Longitude;
                    }
                }
                if (update)
                {
                    // Fire-and-forget call to an async void method; mapObject is used after the
                    // buffer lock is released.
                    OnEntityMapObjectChanged(mapObject, mapObjectUpdateEvent.SourceEntity, mapObjectUpdateEvent.SourceEntityDesc, mapObjectUpdateEvent.Latitude, mapObjectUpdateEvent.Longitude, mapObjectUpdateEvent.Heading, mapObjectUpdateEvent.RunningState);
                }
            }
        }
    }

    /// <summary>
    /// Being async void, it must catch its own exceptions, which the catch below traces. Known
    /// objects are changed in place and queued as invalidated; new ones are built, buffered and
    /// queued as added; both paths trigger the debouncer.
    /// </summary>
    private async void OnEntityMapObjectChanged(MobileMapObject? mapObject, Guid entityId, string? name, double latitude, double longitude, double heading, string runningState)
    {
        try
        {
            if (mapObject != null)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    mapObject.Name = name;
                    mapObject.IsPrefetched = false;
                }
                mapObject.Latitude = latitude;
                mapObject.Longitude = longitude;
                mapObject.Heading = heading;
                await mapObject.SetRunningStateAsync(runningState);
                lock (_changesLock)
                {
                    _invalidated.Add(mapObject);
                }
                _debouncer?.Trigger();
                return;
            }
            // At this point, we know we are dealing with a new mapObject.
            if (runningState == "NotRunning")
            {
                // New entities that are not running are never added, whatever
                // MapFilterShowOfflineUsers says, unlike the query filter.
                return;
            }
            if (entityId == _workspaceSecurityCenterClient.MobileApplicationId)
            {
                // Events about the current mobile application are not handled here.
                return;
            }
            // Built with null Data, and no entity is prefetched here; the name is set only when
            // the event carries a non-empty one.
            var newMapObject = new MobileMapObject(UniqueId, new MapObject
            {
                GuidValue = entityId,
                Data = null,
                Latitude = latitude,
                Longitude = longitude
            });
            if (!string.IsNullOrEmpty(name))
            {
                newMapObject.Name = name;
            }
            lock (_buffer)
            {
                // Dictionary.Add throws if the Guid arrived in the buffer after the event's
                // lookup, for example from another event for the same entity; the catch then
                // traces it and nothing is queued.
                _buffer.Add(newMapObject.GuidValue, newMapObject);
            }

            lock (_changesLock)
            {
                _added.Add(newMapObject);
            }
            _debouncer?.Trigger();
        }
        catch (Exception e)
        {
            Application.Current.Trace($"An error has occurred while OnEntityLocationChanged", e, sender: this);
        }
    }

    /// <summary>
    /// Runs from the debouncer and sends all queued additions and invalidations as one
    /// InvalidatedEventArgs, then empties both lists. Holding the lock makes events queued
    /// meanwhile wait and land in the next batch.
    /// </summary>
    private void OnPerformUpdates()
    {
        lock (_changesLock)
        {
            FireInvalidate(new InvalidatedEventArgs(_added, null, _invalidated));
            _added.Clear();
            _invalidated.Clear();
        }
    }

    /// <summary>
    /// Stops the debouncer and the monitor and unsubscribes from events, then drops pending
    /// changes; the buffer itself is left as is.
    /// </summary>
    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            if (_debouncer != null)
            {
                _debouncer.Dispose();
                _debouncer = null;
            }

            if (_cacheTask != null)
            {
                _cacheTask.Dispose();
                _cacheTask = null;
            }

            if (_workspaceSecurityCenterClient != null)
            {
                _workspaceSecurityCenterClient.EventReceived -= OnEventReceived;
            }
            _added.Clear();
            _invalidated.Clear();
        }
        base.Dispose(isDisposing);
    }
}
