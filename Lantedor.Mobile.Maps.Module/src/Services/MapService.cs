/*
 * Connects the mobile map page to the security center client and to the map components registered
 * in the workspace. It holds one attached map control at a time, set through SetMapControl.
 * Queries, selection, camera lookups, bounds filtering and cached searches with optional batch
 * entity prefetching all read that control's loaded map objects. When no control is attached, the
 * map id comes from the system configuration's default map. The last-or-default lookup tries the
 * current context's map, then the user's default map, then the system map. The system map id and
 * the current map's associated area are cached behind semaphores; they are reset when change
 * detection fires or the map changes, and sign-out clears the contexts and the map engine cache.
 */
using CommunityToolkit.Diagnostics;
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Maps.Pages;
using static Lantedor.Mobile.Maps.Pages.Pages;
using Lantedor.Mobile.Maps.Utilities;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Client.Operations;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.Events;
using Microsoft.Extensions.Logging;
using Color = Microsoft.Maui.Graphics.Color;

namespace Lantedor.Mobile.Maps.Services;

public sealed class MapService : IMapService, IDisposable, IMapControlOwner
{
    /// <summary>
    /// Interval passed to the entity prefetcher built in the constructor. QueryCacheAsync also uses
    /// it as the stride between cancellation checks while it filters.
    /// </summary>
    private const int PrefetchTimerInterval = 500;

    private readonly IWorkspace _workspace;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly ILogger _logger;
    private readonly INavigationService _navigationService;
    private readonly IScFontIconService _scFontIconService;
    private readonly IMapEngineService _mapEngineService;
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    /// <summary>
    /// Stored only by SetSearchPin when a map control is attached, and cleared by ClearSearchPin;
    /// GetLastSearchPin returns it as is.
    /// </summary>
    private SearchPinInfo _lastSearchPinInfo;

    private EntityPrefetcherTask _prefetcher;
    private readonly UserSignInStatusUpdateEvent _userSignInStatusUpdateEvent;
    private readonly IDeviceInfoService _deviceInfoService;
    /// <summary>
    /// Lazily filled from the map engine service by GetAvailableMapEngines. It is refilled whenever
    /// it is null or empty, so the Clear on sign-out forces a reload.
    /// </summary>
    private ICollection<IMapEngineImplementation> _allMapEngines;
    /// <summary>
    /// Null until SetMapControl runs with a non-null control, and reset to null on sign-out. While
    /// it is null, IsMapObjectTypeSupported returns false for every type.
    /// </summary>
    private IEnumerable<Guid> _supportedMapObjectTypes;
    /// <summary>
    /// Entity monitor built in the constructor and nulled by Dispose. Every code path that uses it
    /// checks for null first, so after disposal the system map lookups are skipped.
    /// </summary>
    private IEntityCacheTask _entityCacheTask;
    /// <summary>
    /// Cached default system map id. It is only set once the map is found to be geolocalized and to
    /// have a provider, and the change-detection callback resets it to null.
    /// </summary>
    private Guid? _systemMapId;
    private Guid? _associatedAreaId;
    /// <summary>
    /// The map id that _associatedAreaId was resolved for. When GetMapIdAsync returns a different
    /// id, the cached area is discarded.
    /// </summary>
    private Guid? _currentMapId;
    /// <summary>
    /// Null until change detection has been registered on the system configuration.
    /// GetSystemMapIdAsync uses it to register only once.
    /// </summary>
    private Guid? _changeDetectionId;

    /// <summary>
    /// Serializes the per-map associated-area cache. Dispose nulls it, and
    /// GetAreaIdForCurrentMapAsync treats null as disposed and returns Guid.Empty.
    /// </summary>
    private SemaphoreSlim _associatedAreaSemaphore = new(1, 1);
    /// <summary>
    /// Guards the system map id lookup so concurrent callers trigger at most one query at a time.
    /// Like the other semaphore, it is nulled on Dispose.
    /// </summary>
    private SemaphoreSlim _systemMapIdSemaphore = new(1, 1);

    /// <summary>
    /// Read from the workspace components on each access rather than cached, so providers added
    /// later are picked up by the next query.
    /// </summary>
    private IReadOnlyCollection<IMapObjectProvider> MapObjectProviders => _workspace.Components.Get<IMapObjectProvider>();

    public MapService(IWorkspace workspace,
                      IWorkspaceSecurityCenterClient scClient,
                      ILogger<MapService> logger,
                      INavigationService navigationService,
                      IScFontIconService scFontIconService,
                      IMapEngineService mapEngineService,
                      IRoleAdvancedSettingsService roleAdvancedSettingsService,
                      UserSignInStatusUpdateEvent userSignInStatusUpdateEvent,
                      IDeviceInfoService deviceInfoService)
    {
        _workspace = workspace;
        _workspaceSecurityCenterClient = scClient;
        _logger = logger;
        _navigationService = navigationService;
        // The prefetcher is created here and then serves every PrefetchEntityAsync call.
        _prefetcher = _workspaceSecurityCenterClient.BuildPrefetcher(PrefetchTimerInterval, 3000);
        _scFontIconService = scFontIconService;
        _mapEngineService = mapEngineService;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _userSignInStatusUpdateEvent = userSignInStatusUpdateEvent;
        _deviceInfoService = deviceInfoService;
        // The entity monitor only asks for the Id field. It is used for the system configuration
        // lookup and for change detection in GetSystemMapIdAsync.
        _entityCacheTask = _workspaceSecurityCenterClient.BuildEntityMonitor(1000, 10000, new FieldList(new[] { "Id" }));
        // Sign-out is watched from construction onward so the cached contexts and engines can be
        // dropped; Dispose undoes this subscription.
        _userSignInStatusUpdateEvent.Subscribe(OnUserSignInStatusUpdateEvent);
    }

    /// <summary>
    /// Releases the subscription, the entity monitor and both semaphores, and nulls each one. Later
    /// calls then take their null-check exits instead of throwing ObjectDisposedException on a
    /// disposed semaphore.
    /// </summary>
    public void Dispose()
    {
        _userSignInStatusUpdateEvent.Unsubscribe();
        _entityCacheTask?.Dispose();
        _entityCacheTask = null;

        _associatedAreaSemaphore?.Dispose();
        _associatedAreaSemaphore = null;

        _systemMapIdSemaphore?.Dispose();
        _systemMapIdSemaphore = null;
    }

    /// <summary>
    /// Builds the list of floors as maps. It resolves the map's associated area, takes the first
    /// parent area of that area, walks that parent's member areas, and collects the map each member
    /// links to. The input map is itself returned among the floors when its area is one of those
    /// members. Returns null on an empty id or on any missing step, and an empty list when no
    /// member has a linked map.
    /// </summary>
    public async Task<IEnumerable<IMapEntity>> GetFloorsForMap(Guid mapId)
    {
        var floorEntities = new List<IMapEntity>();

        // This check runs after the list is allocated, so an empty id returns null rather than an
        // empty list.
        if (mapId == Guid.Empty)
            return null;

        var mapEntity = await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(mapId, "AssociatedArea");
        if (mapEntity == null)
        {
            _logger.LogDebug("Unable to get floors for unknown map entity {MapId}", mapId);
            return null;
        }

        var associatedAreaEntity = await _workspaceSecurityCenterClient.GetEntityAsync<IAreaEntity>(mapEntity.AssociatedArea, "Link");
        if (associatedAreaEntity == null)
        {
            _logger.LogDebug("No associated area found for map {MapEntityName}", mapEntity.Name);
            return null;
        }

        var hierarchicalParentEntities = await associatedAreaEntity.GetAreasAsync(new QueryFilter("Link"));
        if (hierarchicalParentEntities == null || !hierarchicalParentEntities.Any())
        {
            _logger.LogDebug("Unable to find hierarchical parents for area {AssociatedAreaEntityName}", associatedAreaEntity.Name);
            return null;
        }

        // Only the first parent is used; when an area has several parents, siblings under the
        // others are ignored.
        var hierarchicalChildrenOfFirstParent = await hierarchicalParentEntities.First().GetSafeMembersAsync(new QueryFilter("Link"));
        if (hierarchicalChildrenOfFirstParent == null || !hierarchicalChildrenOfFirstParent.Any())
        {
            _logger.LogDebug("Unable to find hierarchical children of area {ParentArea}", hierarchicalParentEntities.First().Name);
            return null;
        }

        foreach (var childrenEntity in hierarchicalChildrenOfFirstParent)
        {
            if (childrenEntity is IAreaEntity childrenAreaEntity)
            {
                // Member areas with no linked map are skipped, and so is any non-area member.
                if (childrenAreaEntity.Link != Guid.Empty)
                {
                    var childrenMapEntity = await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(childrenAreaEntity.Link);
                    if (childrenMapEntity != null)
                        floorEntities.Add(childrenMapEntity);
                }
            }
        }

        return floorEntities;
    }

    /// <summary>
    /// An empty id means "whatever map is current or default", resolved by
    /// GetLastOrDefaultMapAsync. If no map or no stored default view is found, the current
    /// context's view area is returned instead, and that may be null.
    /// </summary>
    public async Task<IBounds> GetMapDefaultViewAsync(Guid mapId)
    {
        var mapEntity = mapId == Guid.Empty
            ? await GetLastOrDefaultMapAsync()
            : await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(mapId, nameof(MapEntity.GeoLocalized), nameof(MapEntity.ProviderId));

        if (mapEntity is not null)
        {
            var defaultView = await mapEntity.GetDefaultViewAsync();
            if (defaultView is not null)
            {
                return defaultView.ToBounds(mapEntity.GeoLocalized);
            }
        }

        return CurrentContext?.ViewArea;
    }

    /// <summary>
    /// Merges the entity type names reported by every provider; the HashSet drops duplicates that
    /// several providers declare.
    /// </summary>
    public IEnumerable<string> GetSupportedMapObjectFromProviders()
    {
        var supportedMapObjects = new HashSet<string>();
        foreach (var provider in MapObjectProviders)
        {
            supportedMapObjects.UnionWith(provider.GetSupportedEntityTypes());
        }

        return supportedMapObjects;
    }

    /// <summary>
    /// Attempts to retreive the area id associated to the current map
    /// </summary>
    /// <returns>The corresponding GUID if it exists, <see cref="Guid.Empty"/> otherwise</returns>
    public async Task<Guid> GetAreaIdForCurrentMapAsync(CancellationToken cancellationToken = default)
    {
        if (_associatedAreaSemaphore == null)
        {
            return Guid.Empty;
        }

        // The map id is resolved before taking the lock, so the slower system map lookup doesn't
        // hold up other callers waiting for the area cache.
        var mapId = await GetMapIdAsync(cancellationToken);

        await _associatedAreaSemaphore.WaitAsync(cancellationToken);
        try
        {
            // Switching maps invalidates the cached area. For example, a call for map A caches A's
            // area; a later call that resolves map B resets the cache and queries B's area.
            if (mapId != _currentMapId)
            {
                _currentMapId = mapId;
                _associatedAreaId = null;
            }

            if (_associatedAreaId is not null)
            {
                return _associatedAreaId.Value;
            }

            var mapEntity = await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(mapId, cancellationToken, nameof(MapEntity.AssociatedArea));
            // A null result is not cached, so a map without an associated area is looked up again
            // on every call.
            _associatedAreaId = mapEntity?.AssociatedArea;
        }
        finally
        {
            _associatedAreaSemaphore.Release();
        }

        return _associatedAreaId ?? Guid.Empty;
    }

    /// <summary>
    /// Returns the Id of the last element that GetRecursiveParentAreaAsync yields for the current
    /// map's associated area. Returns Guid.Empty when there is no area or it has no parents.
    /// </summary>
    public async Task<Guid> GetCurrentMapParentAreaIdAsync()
    {
        var parentArea = Guid.Empty;
        var associatedAreaId = await GetAreaIdForCurrentMapAsync();
        var associatedAreaEntity = await _workspaceSecurityCenterClient.GetEntityAsync<IAreaEntity>(associatedAreaId, nameof(AreaEntity.Id));
        if (associatedAreaEntity != null)
        {
            var allParentAreas = await associatedAreaEntity.GetRecursiveParentAreaAsync();
            if (allParentAreas?.Any() == true)
                parentArea = allParentAreas.Last().Id;
        }

        return parentArea;
    }

    /// <summary>
    /// Get the last loaded map or by priority:
    ///     1) The most recently loaded map from the current context
    ///     2) The user's default map
    ///     3) The default system map of the security center
    /// </summary>
    public async Task<IMapEntity> GetLastOrDefaultMapAsync(CancellationToken cancellationToken = default)
    {
        IMapEntity result = null;

        if (CurrentContext != null && CurrentContext.MapId != Guid.Empty)
        {
            result = await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(CurrentContext.MapId, cancellationToken, nameof(MapEntity.GeoLocalized), nameof(MapEntity.ProviderId));
        }

        if (result != null)
            return result;

        // A missing user id is turned into Guid.Empty here, and that lookup is then expected to
        // return no user.
        var user = await _workspaceSecurityCenterClient.GetEntityAsync<IUserEntity>(_workspaceSecurityCenterClient.IdentityClaims.UserId.GetValueOrDefault(), cancellationToken, nameof(UserEntity.DefaultMapId));
        if (user is not null)
        {
            if (user.DefaultMapId != Guid.Empty)
            {
                // The user's default map setting may name an area rather than a map. The area's
                // Link is followed when one is found; otherwise the id is used directly as the map
                // id.
                var area = await _workspaceSecurityCenterClient.GetEntityAsync<IAreaEntity>(user.DefaultMapId, cancellationToken, nameof(AreaEntity.Link));
                var areaId = area?.Link ?? user.DefaultMapId;
                result = await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(areaId, cancellationToken, nameof(MapEntity.GeoLocalized), nameof(MapEntity.ProviderId));
            }
        }
        else
            _logger.LogError("Unable to retrieve currently logged user ({0}).", nameof(GetLastOrDefaultMapAsync));

        // The system default map is only consulted when both earlier sources gave nothing and the
        // service has not been disposed.
        if (result == null && _entityCacheTask is not null)
        {
            var system = await _entityCacheTask.GetEntityAsync<ISystemConfigurationEntity>(Guids.SystemConfiguration, true);
            if (system != null)
            {
                var systemMapId = await system.GetDefaultSystemMapAsync();
                if (systemMapId != Guid.Empty)
                {
                    result = await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(systemMapId, cancellationToken, nameof(MapEntity.GeoLocalized), nameof(MapEntity.ProviderId));
                }
            }
            else
                _logger.LogError("An error occurred while querying map objects ({0}).", nameof(GetLastOrDefaultMapAsync));
        }
        return result;
    }
    
    public void AddDirections(Directions directions)
        => MapControl?.AddDirections(directions);

    /// <summary>
    /// Returns map objects from the attached control, optionally limited to one provider, sorted by
    /// distance when a location is given, and filtered by predicate up to maxResults. The result is
    /// a lazy sequence, so the predicate runs when the caller enumerates it, not inside the task.
    /// With no control attached it completes at once with an empty sequence.
    /// </summary>
    public Task<IEnumerable<IMapObject>> QueryCacheAsync(Func<IMapObject, bool> predicate,
                                                         Guid? providerId,
                                                         GeoCoordinate location = null,
                                                         int maxResults = int.MaxValue,
                                                         bool shouldPrefetchEntities = false,
                                                         CancellationToken cancellationToken = default)
    {
        // The object list is copied to a List on the calling thread. Later changes to the
        // control's collection then cannot disturb the background work.
        var source = (providerId == null
                          ? MapControl?.MapObjects
                          : MapControl?.MapObjects.Where(item => item is IProvidedMapObject { ProviderId: var objectProviderId } && objectProviderId == providerId))
                     ?.ToList();

        return source is null
                   ? Task.FromResult<IEnumerable<IMapObject>>([])
                   : Task.Run(async () =>
                     {
                         IEnumerable<IMapObject> mapObjects = source;
                         if (location is not null)
                         {
                             var (currentLat, currentLon) = (location.Latitude, location.Longitude);
                             mapObjects = mapObjects.OrderBy(x => currentLat.GetDistance(currentLon, x.Latitude, x.Longitude));
                         }

                         // The objects are materialized here so the sort runs once. Both the
                         // prefetch pass and the later filter share the same ordered array.
                         var enumerable = mapObjects as IMapObject[] ?? mapObjects.ToArray();

                         if (shouldPrefetchEntities)
                         {
                             // Groups the not-yet-prefetched objects by the entity ids they need.
                             // An object carrying several ids is registered under each of them.
                             // For example, object A with id X and object B with ids X and Y give
                             // {X: [A, B], Y: [B]}, so a single batch request covers X and Y.
                             var prefetchEntities = new Dictionary<Guid, List<IEntityMapObject>>();
                             foreach (var mapObject in enumerable)
                             {
                                 if (mapObject is IEntityMapObject entityMapObject && !entityMapObject.IsPrefetched)
                                 {
                                     var entitiesId = mapObject is IEntitiesMapObject entitiesMapObject
                                                          ? [..entitiesMapObject.EntitiesIds]
                                                          : new List<Guid>([entityMapObject.EntityId]);
                                     foreach (var entityId in entitiesId)
                                     {
                                         if (!prefetchEntities.TryGetValue(entityId, out var lst))
                                         {
                                             lst = [entityMapObject];
                                             prefetchEntities.Add(entityId, lst);
                                         }
                                         else
                                         {
                                             lst.Add(entityMapObject);
                                         }
                                     }
                                 }
                             }

                             if (prefetchEntities.Count > 0)
                             {
                                 List<IEntity> prefetchResult;
                                 try
                                 {
                                     // One batch request for all distinct ids. If it fails, the
                                     // whole query returns empty rather than objects with missing
                                     // entities.
                                     prefetchResult = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(prefetchEntities.Keys, cancellationToken);
                                 }
                                 catch (Exception ex)
                                 {
                                     _logger.LogWarning(ex, "An error occurred while querying map objects");
                                     return [];
                                 }

                                 if (prefetchResult is not null)
                                 {
                                     foreach (var entity in prefetchResult)
                                     {
                                         // Each returned entity is pushed into every map object
                                         // that asked for it. Ids the server does not return leave
                                         // their objects unchanged.
                                         if (prefetchEntities.TryGetValue(entity.Id, out var lst))
                                         {
                                             foreach (var entityMapObject in lst)
                                             {
                                                 entityMapObject.SetEntity(entity);
                                             }
                                         }
                                     }
                                 }
                             }
                         }

                         if (cancellationToken.IsCancellationRequested)
                         {
                             return [];
                         }

                         // Counts matches and stops once maxResults of them have been yielded; a
                         // maxResults of zero yields nothing. Cancellation is checked on the first
                         // item and then after every PrefetchTimerInterval items, which keeps the
                         // check cheap on large sets.
                         IEnumerable<IMapObject> FilterItems()
                         {
                             int iterationCount = 0;
                             int lookupCount = 0;

                             foreach (var item in enumerable)
                             {
                                 if (predicate(item))
                                 {
                                     lookupCount++;
                                     if (lookupCount > maxResults)
                                     {
                                         yield break;
                                     }

                                     yield return item;
                                 }

                                 if (iterationCount++ % PrefetchTimerInterval == 0)
                                 {
                                     if (cancellationToken.IsCancellationRequested)
                                     {
                                         yield break;
                                     }
                                 }
                             }
                         }

                         return FilterItems();
                     },
                     cancellationToken);
    }

    /// <summary>
    /// Resolves the map id from the attached control first, then from the system default map, and
    /// otherwise returns Guid.Empty. A control that is attached but has no map loaded still wins
    /// over the system map.
    /// </summary>
    public async Task<Guid> GetMapIdAsync(CancellationToken cancellationToken = default)
    {
        var mapEntityId = Guid.Empty;
        if (MapControl is not null)
        {
            mapEntityId = MapControl.MapId;
        }
        else if (await GetSystemMapIdAsync(cancellationToken) is { } systemMapId)
        {
            cancellationToken.ThrowIfCancellationRequested();

            mapEntityId = systemMapId;
        }

        return mapEntityId;
    }

    public bool IsLoaded => CurrentContext is not null;

    /// <summary>
    /// Populated in SetMapControl from the providers' entity types, after dropping the text and
    /// ellipse types the control cannot draw.
    /// </summary>
    public bool IsMapObjectTypeSupported(Guid mapObjectType) => _supportedMapObjectTypes is not null && _supportedMapObjectTypes.Contains(mapObjectType);

    public IBounds GetViewArea() => MapControl?.ViewArea;

    public Task GoToAsync(IBounds viewArea, bool observeViewChanges = true)
        => _navigationService.NavigateAsync(Lantedor.Mobile.Interfaces.Pages.Map.Id, new MapParameters
        {
            ViewArea = viewArea,
            ObserveViewChanges = observeViewChanges
        }, true);

    /// <summary>
    /// An empty id completes immediately with null without touching the prefetcher. Other ids go
    /// through the shared prefetcher built in the constructor.
    /// </summary>
    public Task<T> PrefetchEntityAsync<T>(Guid entityId, params string[] fields)
        where T : class, IEntity
    {
        return entityId != Guid.Empty
                   ? _prefetcher.GetEntityAsync<T>(entityId, fields)
                   : Task.FromResult((T)null);
    }

    /// <summary>
    /// Synchronous work wrapped in a completed task. It keeps camera map objects within radius
    /// (inclusive), sorts them nearest first, and keeps at most maximum of them. For example,
    /// cameras at 10 m, 40 m and 90 m with a 50 m radius and maximum 1 give only the 10 m camera.
    /// </summary>
    public Task<IList<IEntityMapObject>> RetrieveCamerasInRangeAsync(GeoCoordinate location, Distance radius, int maximum)
    {
        if (MapControl is null)
        {
            return Task.FromResult<IList<IEntityMapObject>>([]);
        }

        var allCameras = new List<KeyValuePair<Distance, IEntityMapObject>>();
        if (MapControl.MapObjects is { } mapObjects)
        {
            foreach (var item in mapObjects)
            {
                if (item is IEntityMapObject camera && camera.Type == EntityTypeId.Camera)
                {
                    var distance = camera.Latitude.GetDistance(camera.Longitude, location.Latitude, location.Longitude);

                    if (distance.IsLessThanOrEqualTo(radius))
                    {
                        allCameras.Add(new KeyValuePair<Distance, IEntityMapObject>(distance, camera));
                    }
                }
            }
        }

        var cameras = allCameras.OrderBy(x => x.Key).Take(maximum).Select(x => x.Value).ToList();

        return Task.FromResult<IList<IEntityMapObject>>(cameras);
    }

    /// <summary>
    /// Picks a glyph and tint for the given entity type. Unknown types keep the white tint and a
    /// null image. Shape, area, text and mobile app types also get no image, but unlike other
    /// unknown types they are not logged.
    /// </summary>
    public BufferedImage GetIcon(Guid type, out Color tintColor)
    {
        tintColor = Colors.White;
        BufferedImage image = null;

        if (type == EntityTypeId.Camera)
        {
            tintColor = Color.FromArgb("#008BC0"); // Highlighted Blue color
            image = BufferedImageProvider.GetBufferedImage("pins/camera_glyph.png");
        }
        else if (type == EntityTypeId.Sequence)
        {
            tintColor = Color.FromArgb("#008BC0");
            image = BufferedImageProvider.GetBufferedImage("pins/camera_sequence_glyph.png");
        }
        else if (type == EntityTypeId.Door)
        {
            tintColor = Color.FromArgb("#C9243F"); // Highlighted Red color
            image = BufferedImageProvider.GetBufferedImage("pins/door_glyph.png");
        }
        else if (type == EntityTypeId.LPRUnit)
        {
            tintColor = Color.FromArgb("#FFB444"); // Needs Attention color
            image = BufferedImageProvider.GetBufferedImage("pins/lpr_glyph.png");
        }
        else if (type == EntityTypeId.Patroller)
        {
            tintColor = Color.FromArgb("#FFB444"); // Needs Attention color
            image = _scFontIconService.GetBufferedImage(Icons.Patroller);
        }
        else if (type == EntityTypeId.TileLayout)
        {
            tintColor = Color.FromArgb("#008BC0"); // Highlighted Blue color
            image = BufferedImageProvider.GetBufferedImage("pins/layout_glyph.png");
        }
        else if (type == EntityTypeId.TilePlugin)
        {
            tintColor = Color.FromArgb("#22282f"); // Gray 900 color
            image = BufferedImageProvider.GetBufferedImage("pins/tileplugin_glyph.png");
        }
        else if (type == EntityTypeId.Alarm)
        {
            tintColor = Color.FromArgb("#C7C7C7"); // Gray 300 color
            image = BufferedImageProvider.GetBufferedImage("pins/alarm_glyph.png");
        }
        else if (type == EntityTypeId.Macro)
        {
            tintColor = Color.FromArgb("#22282f"); // Gray 900 color
            image = BufferedImageProvider.GetBufferedImage("pins/script_glyph.png");
        }
        else if (type == EntityTypeId.ActionPlan)
        {
            tintColor = Color.FromArgb("#C7C7C7"); // Gray 300
            image = BufferedImageProvider.GetBufferedImage("pins/actionplan_glyph.png");
        }
        else if (type == EntityTypeId.IntrusionArea)
        {
            tintColor = Color.FromArgb("#C7C7C7"); // Gray 300
            image = _scFontIconService.GetBufferedImage(Icons.Intrusion);
        }
        else if (type == EntityTypeId.Device)
        {
            tintColor = Color.FromArgb("#C7C7C7"); // Gray 300
            image = _scFontIconService.GetBufferedImage(Icons.Device);
        }
        else if (type != EntityTypeId.MobileApp
                 && type != EntityTypeId.Polygon
                 && type != EntityTypeId.Line
                 && type != EntityTypeId.Ellipse
                 && type != EntityTypeId.Rectangle
                 && type != EntityTypeId.Area
                 && type != EntityTypeId.Text)
        {
            _logger.LogWarning("Unhandled type of entity {EntityType}, missing info for map object view", type);
        }

        return image;
    }

    /// <summary>
    /// Queries each provider in parallel and merges the results. A null type filter includes every
    /// provider; otherwise only providers whose runtime type is in the filter are used. One
    /// provider failing is logged and does not stop the others.
    /// </summary>
    public async Task<List<IMapObject>> QueryMapObjectsAsync(MapContext context, CancellationToken cancellationToken = default)
    {
        var result = new List<IMapObject>();
        await MapObjectProviders.Where(provider => context.MapObjectsProviderTypeFilter is null || context.MapObjectsProviderTypeFilter.Contains(provider.GetType()))
                                .AsyncParallelForEach(async provider =>
                                 {
                                     if (cancellationToken.IsCancellationRequested)
                                     {
                                         return;
                                     }

                                     try
                                     {
                                         var mapObjects = await provider.QueryAsync(context, cancellationToken);
                                         if (cancellationToken.IsCancellationRequested)
                                         {
                                             return;
                                         }

                                         if (mapObjects != null)
                                         {
                                             // Providers finish concurrently, and List is not
                                             // thread-safe, so appends are serialized.
                                             lock (result)
                                             {
                                                 result.AddRange(mapObjects);
                                             }
                                         }
                                     }
                                     catch (Exception ex)
                                     {
                                         // Errors raised after cancellation are expected from
                                         // aborted queries and are not logged.
                                         if (!cancellationToken.IsCancellationRequested)
                                         {
                                             _logger.LogError(ex, "Error occurred with MapObjectProvider {0}, {1}", provider.GetType().Name, provider.UniqueId);
                                         }
                                     }
                                 });

        if (cancellationToken.IsCancellationRequested)
        {
            // A cancelled query returns an empty list rather than the partial results of the
            // providers that finished first.
            result.Clear();
        }

        return result;
    }

    /// <summary>
    /// Sets the selection and raises SelectedLocatableObjectChanged, or raises
    /// SelectedLocatableObjectDidNotChange when the same object is selected again. Passing null
    /// clears the selection and also raises the changed event when something was selected. A
    /// polygon that fails the checks below leaves the selection as it was and raises no event.
    /// </summary>
    public async Task SelectAsync(IMapObject mapObject)
    {
        if (MapControl == null)
        {
            SelectedLocatableObject = null;
            return;
        }

        if (SelectedLocatableObject != mapObject)
        {
            // The entity is prefetched before the selection is published, so listeners of
            // SelectedLocatableObjectChanged can read it.
            if (mapObject is IEntityMapObject toSelectEntity)
                await toSelectEntity.PrefetchEntityAsync(this);

            if (mapObject is PolygonMapObjectBase polygonMapObject)
            {
                if (polygonMapObject.Entity is null && polygonMapObject.Links is { Count: 0 }) // In order to verify states and linked map
                    return;

                if (!await HasValidLinksAndIdentity(polygonMapObject)) // Make sure we have a valid identity and linked map
                    return;
            }

            SelectedLocatableObject = mapObject;
            SelectedLocatableObjectChanged?.Invoke(this, SelectedLocatableObject);
        }
        else
        {
            SelectedLocatableObjectDidNotChange?.Invoke(this, SelectedLocatableObject);
        }
    }

    public void ExposeItems(List<IMapObject> mapObjects)
    {
        ExposeItemsRequested?.Invoke(this, mapObjects);
    }

    /// <summary>
    /// With a Guid, the first source object whose GuidValue matches is selected; any other value is
    /// compared with Source.Equals. If no object matches a Guid, SelectionTargetRequested is raised
    /// so a listener can locate the target elsewhere. Returns true only when an object on the map
    /// was selected.
    /// </summary>
    public async Task<bool> SelectAsync(object source)
    {
        if (MapControl == null)
            return false;

        var selected = false;
        
        if (MapControl.MapObjects is { } mapObjects)
        {
            var isSourceId = source is Guid;
            var sourceMapObjects = mapObjects.Where(x => x is ISourceMapObject).Cast<ISourceMapObject>();
            var toSelect = sourceMapObjects.FirstOrDefault(x => x.Source != null &&
                                                                (isSourceId
                                                                     ? x.GuidValue.Equals((Guid)source)
                                                                     : x.Source.Equals(source)));
            if (toSelect is not null)
            {
                await SelectAsync(toSelect);
                selected = true;
            }
            else if (isSourceId)
            {
                SelectionTargetRequested?.Invoke(this, (Guid)source);
            }
        }

        return selected;
    }

    /// <summary>
    /// Matches on exact coordinate equality and type, so the location must carry the object's own
    /// latitude and longitude values. Any rounded coordinate will miss.
    /// </summary>
    public async Task<bool> SelectAsync(GeoCoordinate location, Guid type)
    {
        if (MapControl == null)
            return false;

        var selected = false;

        if (MapControl.MapObjects is { } mapObjects)
        {
            var toSelect = mapObjects.FirstOrDefault(mapObject => mapObject.Latitude == location.Latitude &&
                                                                  mapObject.Longitude == location.Longitude &&
                                                                  mapObject.Type == type);

            if (toSelect is not null)
            {
                await SelectAsync(toSelect);
                selected = true;
            }
        }

        return selected;
    }

    /// <summary>
    /// Lazily resolves and caches the system default map id, using a double check around the
    /// semaphore. Only a map that is geolocalized and has a map provider is cached. Every other
    /// outcome returns null uncached, so the next call queries again.
    /// </summary>
    private async Task<Guid?> GetSystemMapIdAsync(CancellationToken cancellationToken = default)
    {
        // Change detection is registered before the first lookup. If the entity monitor is gone,
        // the id stays null and registration is attempted again on each call.
        if (_changeDetectionId == null)
        {
            await DetectSystemConfigSystemMapChangeAsync();
            cancellationToken.ThrowIfCancellationRequested();
        }

        if (_systemMapId == null && _systemMapIdSemaphore is not null && _entityCacheTask is not null)
        {
            await _systemMapIdSemaphore.WaitAsync(cancellationToken);
            try
            {
                // Another caller may have filled the cache while this one waited on the semaphore.
                if (_systemMapId != null)
                {
                    return _systemMapId;
                }

                var system = await _entityCacheTask.GetEntityAsync<ISystemConfigurationEntity>(Guids.SystemConfiguration, true);

                cancellationToken.ThrowIfCancellationRequested();

                if (system is null)
                {
                    return null;
                }

                var systemMapId = await system.GetDefaultSystemMapAsync();

                cancellationToken.ThrowIfCancellationRequested();

                // Guids.DefaultMapId is treated the same as having no system map.
                if (systemMapId == Guid.Empty || systemMapId == Guids.DefaultMapId)
                {
                    return null;
                }

                var systemMap = await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(systemMapId, cancellationToken, nameof(MapEntity.GeoLocalized), nameof(MapEntity.ProviderId));
                if (systemMap is not { GeoLocalized: true })
                {
                    return null;
                }

                if (systemMap.ProviderId == Guid.Empty)
                {
                    return null;
                }

                _systemMapId = systemMap.Id;
            }
            finally
            {
                _systemMapIdSemaphore.Release();
            }
        }

        return _systemMapId;
    }

    /// <summary>
    /// Registers a change watch on the system configuration entity through the entity monitor. The
    /// callback clears the cached system map id, so the next GetSystemMapIdAsync re-reads it. The
    /// returned id marks registration as done.
    /// </summary>
    private async Task DetectSystemConfigSystemMapChangeAsync()
    {
        if (_entityCacheTask is null)
        {
            return;
        }

        const uint memberOf4Flag = 1u << 29;
        _changeDetectionId = await _entityCacheTask.DetectChangeAsync(Guids.SystemConfiguration,
                                                                      memberOf4Flag,
                                                                      null, (_, _) =>
                                                                      {
                                                                          _systemMapId = null;
                                                                          return Task.CompletedTask;
                                                                      });
    }

    /// <summary>
    /// The old selection is cleared before switching controls. With a null argument the call runs
    /// to completion synchronously, so it acts on the old control before the swap. Supported map
    /// object types are recomputed on every call, even when the same control is passed again.
    /// </summary>
    public void SetMapControl(IMapControl mapControl)
    {
        if (MapControl != mapControl)
        {
            // Resolves to the IMapObject overload, which clears the current selection; failures
            // are only logged.
            SelectAsync(null).OnException(exception => _logger.LogError(exception, "Unable to clear map selection")).FireAndForget();

            MapControl = mapControl;
        }

        // A null control counts as supporting neither text nor ellipses, but in that case the type
        // list is nulled anyway.
        var isTextSupported = MapControl?.IsTextMapObjectSupported ?? false;
        var isEllipseSupported = MapControl?.IsEllipseMapObjectSupported ?? false;

        _supportedMapObjectTypes = MapControl is null
                                       ? null
                                       : GetSupportedMapObjectTypesFromAvailableProviders(isTextSupported, isEllipseSupported);
    }

    /// <summary>
    /// Sets the search pin pin and centers the map to the pin location
    /// </summary>
    public void SetSearchPin(SearchPinInfo pin)
    {
        if (MapControl == null)
            return;

        _lastSearchPinInfo = pin;
        MapControl.SetSearchPin(pin);

        SetViewArea(new GeoBounds(pin.Location, 150));
    }

    /// <summary>
    /// Returns the last search pin that was set
    /// </summary>
    public SearchPinInfo GetLastSearchPin()
    {
        return _lastSearchPinInfo;
    }

    /// <summary>
    /// Clear the last search pin that was shown on the map
    /// </summary>
    public void ClearSearchPin()
    {
        _lastSearchPinInfo = null;
        MapControl?.ClearSearchPin();
    }

    /// <summary>
    /// Change the current view (zoom offset and center) to the provided view.
    /// </summary>
    /// <param name="viewArea">The new view to be shown</param>
    public void SetViewArea(IBounds viewArea)
        => MapControl?.MoveToRegion(viewArea);
    
    /// <summary>
    /// Completes immediately when no control is attached, so callers can always await it.
    /// </summary>
    public Task SetViewAreaAsync(IBounds viewArea)
        => MapControl?.MoveToRegionAsync(viewArea) ?? Task.CompletedTask;

    /// <summary>
    /// Navigates to the street view page only when SupportsStreetView is true; otherwise it returns
    /// without doing anything.
    /// </summary>
    public async Task ShowStreetView(INavigationService navigationService, GeoCoordinate location)
    {
        if (SupportsStreetView)
        {
            await navigationService.NavigateAsync(StreetView.Id, new StreetViewParameters() { Location = location  });
        }
    }

    /// <summary>
    /// Create the map objects images, titles and images positions
    /// </summary>
    /// <param name="mapObjects">Source map objects</param>
    /// <returns>Create views</returns>
    public async Task<IList<IMapObjectView>> CreateViews(IList<IMapObject> mapObjects)
    {
        try
        {
            if (MapControl == null || mapObjects.Count == 0)
            {
                return null;
            }

            var createdViews = new List<IMapObjectView>(mapObjects.Count);
            var components = _workspace.Components.Get<IMapObjectViewBuilder>();
            if (components != null)
            {
                var created = new HashSet<Guid>();
                foreach (var builder in components)
                {
                    try
                    {
                        // Each builder sees only the objects that earlier builders did not handle.
                        // Views whose MapObject is null are skipped below.
                        var views = await builder.CreateViewsAsync(mapObjects.Where(x => !created.Contains(x.GuidValue)));
                        if (views != null)
                        {
                            foreach (var view in views)
                            {
                                var mapObj = view.MapObject;
                                if (mapObj != null && !created.Contains(mapObj.GuidValue))
                                {
                                    createdViews.Add(view);
                                    created.Add(mapObj.GuidValue);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // One builder failing is logged, and the remaining builders still get
                        // their turn.
                        _logger.LogError(ex, "Error occurred with MapObjectViewBuilder {0}", builder.UniqueId);
                    }
                }
            }

            return createdViews;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while creating map views");
            return null;
        }
    }

    /// <summary>
    /// Pairs a map object with its distance to the bounds center so the visible objects can be
    /// sorted.
    /// </summary>
    private class MapObjectInfo
    {
        public IMapObject MapObject { get; set; }
        public double Distance { get; set; }
    }

    /// <summary>
    /// Keeps the objects that are visible in bounds and returns them nearest to the bounds center
    /// first, capped at maxItem. Because the cap is checked after each add, a maxItem of zero or
    /// less still returns one object when any is visible. Null objects or bounds give an empty
    /// list.
    /// </summary>
    public IEnumerable<IMapObject> FilterMapObjectsInBounds(IEnumerable<IMapObject> mapObjects, IBounds bounds, int maxItem)
    {
        var mapObjectInfo = new List<MapObjectInfo>();
        var areas = new HashSet<Guid>();

        var result = new List<IMapObject>();

        if (mapObjects == null || bounds == null)
        {
            return result;
        }

        foreach (var mapObject in mapObjects)
        {
            var mapObjectLocation = new GeoCoordinate(mapObject.Latitude, mapObject.Longitude);

            // Polygons count as visible when any part of their outline falls in bounds, even if
            // their anchor point is outside. Other objects are tested by their own coordinate.
            var isVisible = (mapObject is IPolygonMapObject polygonMapObject && GeoMath.IsPolygonVisibleInBounds(polygonMapObject.Points, bounds)) ||
                            GeoMath.Contains(bounds, mapObjectLocation);

            if (isVisible)
            {
                var area = new MapObjectInfo
                {
                    Distance = mapObjectLocation.DistanceTo(bounds.Center),
                    MapObject = mapObject
                };

                if (mapObject.Link is not null && mapObject.Link.Value != Guid.Empty)
                {
                    // Collects the links of visible objects; only linked objects whose link is in
                    // this set are kept below.
                    areas.Add((Guid)mapObject.Link);
                }

                mapObjectInfo.Add(area);
            }
        }

        foreach (var mapObjectValue in mapObjectInfo.OrderBy(x => x.Distance))
        {
            if (mapObjectValue.MapObject?.Link is not null && mapObjectValue.MapObject.Link.Value != Guid.Empty)
            {
                if (areas.Contains((Guid)mapObjectValue.MapObject.Link))
                {
                    result.Add(mapObjectValue.MapObject);
                }
            }
            else
            {
                if (mapObjectValue.MapObject is not null)
                {
                    result.Add(mapObjectValue.MapObject);
                }
            }

            if (result.Count >= maxItem)
                break;
        }

        return result;
    }

    /// <summary>
    /// Returns the first available engine flagged as default, or null if none is.
    /// </summary>
    public IMapEngineImplementation GetDefaultMapEngine()
    {
        foreach (var mapEngine in GetAvailableMapEngines())
        {
            if (mapEngine.IsDefaultMapEngine)
            {
                return mapEngine;
            }
        }
        return null;
    }

    /// <summary>
    /// Prefers the first engine that claims the provider. If none does, a provider id not listed in
    /// MapProviders.AllMapProviders falls back to the default engine, while a listed provider with
    /// no engine gives null, which IsMapProviderSupported reports as unsupported.
    /// </summary>
    public IMapEngineImplementation GetMapEngineForProvider(Guid providerId)
    {
        foreach (var mapEngine in GetAvailableMapEngines())
        {
            if (mapEngine.IsSupported(providerId))
            {
                return mapEngine;
            }
        }

        // Return the default map engine for providers that are not known
        return !MapProviders.AllMapProviders.Contains(providerId) ? GetDefaultMapEngine() : null;
    }

    /// <summary>
    /// Returns a copy of the cached engine list so callers cannot change the cache.
    /// </summary>
    private IList<IMapEngineImplementation> GetAvailableMapEngines()
    {
        if (_allMapEngines == null || !_allMapEngines.Any())
        {
            _allMapEngines = _mapEngineService.GetMapEngines().ToList();
        }

        return [.. _allMapEngines];
    }

    public bool IsMapProviderSupported(Guid providerId)
    {
        var provider = GetMapEngineForProvider(providerId);
        return provider != null;
    }


    #region SignIn Updates

    /// <summary>
    /// Lists all the supported map object types from all the map object providers available on this SC
    /// </summary>
    /// <param name="isTextSupported">Whether or not the platform supports the rendering of 'text found on the map' type</param>
    /// <param name="isEllipseSupported">Whether or not the platform supports the rendering of an ellipse</param>
    private IEnumerable<Guid> GetSupportedMapObjectTypesFromAvailableProviders(bool isTextSupported, bool isEllipseSupported)
    {
        // Expands each provider's entity types into map object type ids. Text and ellipse types
        // are dropped when the control cannot draw them. Duplicates are removed while keeping the
        // order in which types were first seen.
        var list = new List<Guid>();
        foreach (var provider in MapObjectProviders)
        {
            var supportedEntityTypes = provider.GetSupportedEntityTypes();

            foreach (var supportedEntityType in supportedEntityTypes)
            {
                var fpMapObjectTypeList = supportedEntityType.GetMapObjectTypeIdsFromEntityType();

                foreach (var fpMapObjectType in fpMapObjectTypeList)
                {
                    if (fpMapObjectType.IsText() && !isTextSupported)
                    {
                        continue;
                    }
                    if (fpMapObjectType.IsEllipse() && !isEllipseSupported)
                    {
                        continue;
                    }

                    if (!list.Contains(fpMapObjectType))
                    {
                        list.Add(fpMapObjectType);
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Only sign-out is handled. It drops the contexts and the cached type and engine lists so the
    /// next user starts fresh; other statuses are ignored.
    /// </summary>
    private void OnUserSignInStatusUpdateEvent(UserSignInStatus userSignInStatus)
    {
        if (userSignInStatus == UserSignInStatus.LoggedOut)
        {
            CurrentContext = null;
            SavedContext = null;
            _supportedMapObjectTypes = null;
            _allMapEngines?.Clear();
        }
    }

    #endregion

    /// <summary>
    /// IsLoaded and the default-map fallbacks read this context; sign-out resets it to null.
    /// </summary>
    public IMapContext CurrentContext { get; set; }
    public IMapContext SavedContext { get; set; }

    /// <summary>
    /// Returns if the StreetView feature is supported for the current device
    /// </summary>
    public bool SupportsStreetView
    {
        // Starts from the setting's default and flips it when the role holds the opposite value.
        // For example, a default of false with a role value of true enables it. Street view is
        // reported only on iPad, and only when the resulting setting is true.
        get
        {
            var isIPad = _deviceInfoService.DeviceOS == DeviceOS.iPad;
            var isSettingEnabled = AdvancedSettingDefinitions.SupportsStreetView.DefaultValue;
            if (_roleAdvancedSettingsService.ContainsKeyWithValue<bool>(AdvancedSettingDefinitions.SupportsStreetView.Name, !isSettingEnabled))
            {
                isSettingEnabled = !isSettingEnabled;
            }

            return isIPad & isSettingEnabled;
        }
    }

    public IMapObject SelectedLocatableObject { get; private set; }

    public IBounds LastSearchResultTappedBounds { get; set; }

    private IMapControl _mapControl;

    /// <summary>
    /// Moves the Loaded subscription from the old control to the new one. Only the attached control
    /// then raises MapControlLoaded, and a detached control no longer keeps a handler pointing at
    /// this service.
    /// </summary>
    private IMapControl MapControl
    {
        get => _mapControl;
        set
        {
            if (_mapControl is not null)
            {
                _mapControl.Loaded -= MapControlOnLoaded;
            }

            _mapControl = value;

            if (_mapControl is not null)
            {
                _mapControl.Loaded += MapControlOnLoaded;
            }
        }
    }

    public event EventHandler<Guid> SelectionTargetRequested;
    public event EventHandler<IMapObject> SelectedLocatableObjectChanged;
    public event EventHandler<IMapObject> SelectedLocatableObjectDidNotChange;
    public event EventHandler<List<IMapObject>> ExposeItemsRequested;

    /// <summary>
    /// Occurs when the underlying map control is loaded. See IMapControl.
    /// </summary>
    public event EventHandler MapControlLoaded;

    #region Helpers

    /// <summary>
    /// A polygon is selectable when its identity is an area that links to a map, or is any entity
    /// other than an area. Otherwise at least one of its link areas must link to a map. An identity
    /// that cannot be found falls through to the link check.
    /// </summary>
    private async Task<bool> HasValidLinksAndIdentity(PolygonMapObjectBase polygonMapObject)
    {
        var identity = await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(polygonMapObject.EntityId);
        var hasAssociatedMapAreaAsIdentity = identity is IAreaEntity identityAreaEntity && identityAreaEntity.Link != Guid.Empty; // Associated map area as identity
        var hasValidNonAreaAsIdentity = identity is not null and not IAreaEntity; // Non Area entities as identities
        if (hasAssociatedMapAreaAsIdentity || hasValidNonAreaAsIdentity)
            return true;

        // Linked maps
        var linkEntities = await _workspaceSecurityCenterClient.GetEntitiesAsync<IAreaEntity>(polygonMapObject.Links);
        foreach (var linkEntity in linkEntities)
        {
            if (linkEntity.Link != Guid.Empty)
                return true;
        }

        return false;
    }

    #endregion

    private void MapControlOnLoaded(object sender, EventArgs e)
    {
        MapControlLoaded?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Raises the did-not-change event with the given object without changing the selection, so
    /// listeners recenter on it as they do for a repeated selection.
    /// </summary>
    public void CenterMapObjectFromWidget(IMapObject mapObject)
    {
        SelectedLocatableObjectDidNotChange?.Invoke(this, mapObject);
    }
}
