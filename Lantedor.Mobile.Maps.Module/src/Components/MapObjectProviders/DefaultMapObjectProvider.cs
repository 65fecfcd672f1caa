/*
 * Supplies the map objects of a mobile map and answers text searches over them, reading the map
 * from an entity cache that is built on connection or on first use and dropped on disconnection.
 * Searches and queries load the map's objects through a shared filter: the type must be supported,
 * the shape must not belong to an intrusion area, the map service must support the type, and a
 * tile plugin must not be claimed by a registered tile plugin provider. A query reuses objects
 * already in the map service cache for this provider and builds the rest. While it runs, relation
 * changes on the map trigger a diff against that cache, which raises an invalidation with the
 * added, removed and moved objects. Shapes, areas and texts need a second, full load to get their
 * points, and are built only when the role's map shapes setting allows it.
 */
using CommunityToolkit.Diagnostics;

using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Maps.Interfaces;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Maps.Processors;
using Lantedor.Workspace.MapObjects.Processors;
using Lantedor.Workspace.Services;
using Lantedor.Client.Extensions;
using Microsoft.Maui.Controls;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Maps.Components.MapObjectProviders
{
    [PrivilegeUsage("{0cfe2198-ce16-48af-8f0b-fc029330e8e0}")] // Editor & Operation mode for mobile
    internal sealed class DefaultMapObjectProvider : MapObjectProviderBase
    {
        #region Attributes

        /// <summary>
        /// Used only to decide whether action plans join the supported entity types.
        /// </summary>
        private readonly IFeatureFlagService _featureFlagService;
        /// <summary>
        /// Source of the entity cache, of the feature manager checked for intrusion detection, and
        /// of linked entity lookups; its connect and disconnect events build and drop the cache.
        /// </summary>
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        /// <summary>
        /// Tells whether a map object type is supported and holds the objects already built, which
        /// are looked up by this provider's UniqueId.
        /// </summary>
        private readonly IMapService _mapService;
        /// <summary>
        /// Builds a search result from a map object, its lowercased name and its distance from the
        /// current location.
        /// </summary>
        private readonly IMapObjectMapSearcherResultFactory _searchResultFactory;
        /// <summary>
        /// Raises an event carrying the current tile plugin providers; the handler stores them in
        /// _tilePluginMapObjectProviders.
        /// </summary>
        private readonly ITilePluginMapObjectProviderRegistrationService _tilePluginMapObjectProviderRegistrationService;
        /// <summary>
        /// Read when building shapes, to see whether the role overrides the default of the map
        /// shapes setting.
        /// </summary>
        private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;

        /// <summary>
        /// Replaced wholesale by the registration event and empty until it fires; a tile plugin
        /// that any of these providers can provide is left out by this provider.
        /// </summary>
        private List<ITilePluginMapObjectProvider> _tilePluginMapObjectProviders = new List<ITilePluginMapObjectProvider>();
        /// <summary>
        /// Null until CreateCacheIfNotAlreadyCreated runs, and null again after a disconnection;
        /// search, query and invalidation all read maps through it.
        /// </summary>
        private Sdk.Rest.Client.Client.Interfaces.IEntityCacheTask _cacheTask;
        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Subscribes to client connection events and to tile plugin provider registration, and
        /// Dispose removes those handlers; the cache is not built here but on connection or on the
        /// first search or query.
        /// </summary>
        public DefaultMapObjectProvider(IWorkspaceSecurityCenterClient scClient, IMapService mapService, IAllowedEntityTypeService allowedEntityTypeService, IFeatureFlagService featureFlagService, IMapObjectMapSearcherResultFactory searchResultFactory, ITilePluginMapObjectProviderRegistrationService tilePluginMapObjectProviderRegistrationService, IRoleAdvancedSettingsService roleAdvancedSettingsService)
            : base(allowedEntityTypeService)
        {
            _workspaceSecurityCenterClient = scClient;
            _mapService = mapService;
            _roleAdvancedSettingsService = roleAdvancedSettingsService;
            _workspaceSecurityCenterClient.Connected += OnWorkspaceSecurityCenterClientConnected;
            _workspaceSecurityCenterClient.Disconnected += OnWorkspaceSecurityCenterClientDisconnected;

            _searchResultFactory = searchResultFactory;
            _tilePluginMapObjectProviderRegistrationService = tilePluginMapObjectProviderRegistrationService;
            _tilePluginMapObjectProviderRegistrationService.TilePluginMapObjectProvidersInitOrAdded += OnTilePluginMapObjectProrvidersInitOrAdded;

            _featureFlagService = featureFlagService;
        }

        #endregion CONSTRUCTOR

        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Resets the cache's content when a cache exists; before the first build or after a
        /// disconnection there is nothing to clear.
        /// </summary>
        public override async Task ClearAsync()
        {
            if (_cacheTask is not null)
            {
                await _cacheTask.ResetAsync();
            }
        }

        #endregion PUBLIC FUNCTIONS

        #region METHODS

        /// <summary>
        /// Entity type names handled whatever the feature flags say; each map object's
        /// GetEntityTypeName is matched against these.
        /// </summary>
        private readonly ISet<string> _defaultSupportedEntityTypes = new HashSet<string>(new List<string>()
        {
            "Areas",
            "Alarms",
            "Cameras",
            "Doors",
            "LprUnits",
            "Sequences",
            "TileLayouts",
            "TilePlugins",
            "Shapes",
        });

        /// <summary>
        /// Null until SupportedEntityTypes is first read, then holds the computed set, so a feature
        /// flag change after that first read has no effect here.
        /// </summary>
        private ISet<string> _supportedEntityTypes = null;

        protected override ISet<string> SupportedEntityTypes
        {
            get
            {
                if (_supportedEntityTypes != null)
                {
                    return _supportedEntityTypes;
                }

                // Default types are always supported
                _supportedEntityTypes = _defaultSupportedEntityTypes;

                // Add automation types if, and only if, they're supported
                if (_featureFlagService.IsFlagEnabled(FeatureFlags.AutomationMapObject))
                {
                    _supportedEntityTypes.Add("ActionPlan");
                }
                

                return _supportedEntityTypes;
            }
        }

        #endregion METHODS

        #region IMapObjectProvider

        public override int Priority => 1000;

        /// <summary>
        /// The provider Unique Id
        /// </summary>
        public override Guid UniqueId => ComponentId;

        /// <summary>
        /// If the provider can provide an entity without coordinates (0,0).
        /// </summary>
        public override bool RequiresGeoReference => false;

        /// <summary>
        /// Matches the map's providable objects by name and returns results with their distance
        /// from the current location. On cancellation it returns the results gathered so far, which
        /// is an empty list if cancelled before the loop.
        /// </summary>
        protected override async Task<IEnumerable<MapObjectMapSearcherResult>> PerformSearchAsync(MapSearcherContext context, CancellationToken token = default)
        {
            var searcherResults = new List<MapObjectMapSearcherResult>();

            CreateCacheIfNotAlreadyCreated();

            // A map not found in the cache leaves map null, and the method returns an empty list.
            var map = await _cacheTask.GetEntityAsync<MobileMapEntity>(context.MapId);

            if (token.IsCancellationRequested)
            {
                return searcherResults;
            }

            if (map != null)
            {
                var mapObjects = await GetProvidableMapObjects(map, minimize: true);
                if (token.IsCancellationRequested)
                {
                    return searcherResults;
                }

                if (mapObjects != null)
                {
                    foreach (var mapObject in mapObjects)
                    {
                        // Shapes and texts take part in search only when linked to an entity;
                        // unlinked ones are skipped even when their name matches.
                        if (mapObject.IsShape() || mapObject.IsText())
                        {
                            if (!mapObject.Link.HasValue)
                            {
                                continue;
                            }
                        }

                        // The name is lowercased but context.Text is used as given with an ordinal
                        // Contains, so "Lobby Door" becomes "lobby door", which matches "door" but
                        // not "Door".
                        var entityName = mapObject.Name?.ToLowerInvariant();
                        if (string.IsNullOrEmpty(entityName))
                        {
                            continue;
                        }

                        if (!entityName.Contains(context.Text))
                        {
                            continue;
                        }

                        // Distance runs from the caller's current location to the object's
                        // latitude and longitude and is handed to the result factory.
                        var distance = GeoTools.GetDistance(context.CurrentLocation, new GeoCoordinate(mapObject.Latitude, mapObject.Longitude));
                        var result = await _searchResultFactory.CreateAsync(mapObject, entityName, distance);

                        // For the search result to contain the good glyph, we need to override its image and icon if it's an action plan search result.
                        if (mapObject.Type == EntityTypeId.ActionPlan)
                        {
                            result.Image = BufferedImageSource.FromEmbeddedResource("pins/actionplan_glyph.png");
                            result.Icon = null;
                        }
                        
                        searcherResults.Add(result);

                        if (token.IsCancellationRequested)
                        {
                            return searcherResults;
                        }
                    }
                }
            }

            return searcherResults;
        }

        /// <summary>
        /// Returns the map objects for the map in context: objects already in the map service cache
        /// for this provider come back as they are, and only the missing ones are built. A
        /// cancelled token returns whatever was collected so far.
        /// </summary>
        protected override async Task<IList<IMapObject>> PerformQueryAsync(MapContext context, CancellationToken token = default)
        {
            var result = new List<IMapObject>();
            CreateCacheIfNotAlreadyCreated();

            var map = await _cacheTask.GetEntityAsync<MobileMapEntity>(context.MapId);
            if (token.IsCancellationRequested)
            {
                return result;
            }
            
            // Registers a watch on the map's object relations; when they change,
            // InvalidateMapObjects recomputes the difference against the cache and raises an
            // invalidation.
            await _cacheTask.DetectRelationChangeAsync(() => map.GetMapObjectsAsync(true, null), null, async (_, _) =>
            {
                // Invalidate map object on layering and position change
                await InvalidateMapObjects(context.MapId);
            });

            if (token.IsCancellationRequested)
            {
                return result;
            }

            if (map != null)
            {
                var mapObjects = await GetProvidableMapObjects(map, minimize: true); 
                if (token.IsCancellationRequested)
                {
                    return result;
                }

                if (mapObjects != null)
                {
                    // Only cached objects whose ids are on the map now are reused; cached objects
                    // that have left the map are handled by InvalidateMapObjects, not here.
                    var mapObjectIds = new HashSet<Guid>(mapObjects.Select(x => x.GuidValue));
                    var existingMapObjects = (await _mapService.QueryCacheAsync(x => mapObjectIds.Contains(x.GuidValue), UniqueId, null, int.MaxValue, false, token)).ToList();
                    var existingMapObjectsHash = new HashSet<Guid>(existingMapObjects.Select(item => item.GuidValue));

                    var newMapObjects = new List<IMapObject>();
                    foreach (var obj in mapObjects)
                    {
                        var isShape = obj.IsShape() || obj.IsText();
                        var entityTypeName = obj.GetEntityTypeName();
                        // && binds tighter than ||, so an object passes when its type name is
                        // allowed, or when it is a shape or text and "Shapes" is allowed; a shape
                        // whose own type name is absent from AllowedEntityTypes still passes if
                        // "Shapes" is present.
                        var isSupported = AllowedEntityTypes.Contains(entityTypeName) || AllowedEntityTypes.Contains("Shapes") && isShape;

                        if (!existingMapObjectsHash.Contains(obj.GuidValue) && isSupported)
                        {
                            newMapObjects.Add(obj);
                        }
                    }

                    if (token.IsCancellationRequested)
                    {
                        return result;
                    }

                    // Cached objects go through the same allowed-type rule, so a type dropped from
                    // AllowedEntityTypes leaves the result even though it stays in the cache.
                    foreach (var obj in existingMapObjects)
                    {
                        var entityTypeName = obj.GetEntityTypeName();
                        var isShape = obj.IsShape() || obj.IsText();
                        var isSupported = AllowedEntityTypes.Contains(entityTypeName) || 
                                          AllowedEntityTypes.Contains("Shapes") && isShape;
                        
                        if (isSupported) 
                            result.Add(obj);
                    }
                    

                    int newCount = newMapObjects.Count;
                    if (newCount > 0)
                    {
                        // Building can drop objects, such as unlinked non-shape objects, or all
                        // shapes when the role disables them, so result can hold fewer entries
                        // than mapObjects.
                        result.AddRange(await CreateMapObjectsAsync(map, newMapObjects));
                    }
                }
            }

            return result;
        }

        #endregion IMapObjectProvider

        #region PRIVATE FUNCTIONS

        /// <summary>
        /// Builds the entity cache lazily from the client. Callers that read _cacheTask call this
        /// first, and a disconnection sets the field back to null so the next call builds a new
        /// cache.
        /// </summary>
        private void CreateCacheIfNotAlreadyCreated()
        {
            if (_cacheTask is null)
            {
                _cacheTask = _workspaceSecurityCenterClient.BuildEntityMonitor(1000, 100000);
            }
        }

        /// <summary>
        /// Loads the map's objects, minimized or in full and optionally limited to the ids in
        /// filter, then keeps those that pass
        /// MapObjectShouldBeProvidedByTheDefaultMapObjectProvider; full loads are used where points
        /// are needed.
        /// </summary>
        private async Task<IEnumerable<IMobileMapObject>> GetProvidableMapObjects(MobileMapEntity map, bool minimize, List<Guid> filter = null)
        {
            var mapObjects = map.GetMapObjectsAsync(minimize, filter);
            return await mapObjects.WhereAsync<IMobileMapObject>(MapObjectShouldBeProvidedByTheDefaultMapObjectProvider);
        }
        
        /// <summary>
        /// The first failing check decides the answer. The shape check may fetch the linked entity
        /// through the client, and the tile plugin check asks each registered provider in turn,
        /// stopping at the first that accepts.
        /// </summary>
        private async Task<bool> MapObjectShouldBeProvidedByTheDefaultMapObjectProvider(IMapObject mapObject)
        {
            var isShape = mapObject.IsShape();
            var entityTypeName = mapObject.GetEntityTypeName();

            // Map objects must be in our map object providers, otherwise, none of our map features can open those map objects. Do not remove the following condition.
            if (!SupportedEntityTypes.Contains(entityTypeName)) return false;

            // Shape entities must be not linked to another entity, unless it's about an intrusion area for which we need to create a shape on the map.
            if (isShape && await ShapeEntityShouldBeIgnoredByTheDefaultMapObjectProvider(mapObject)) return false;

            // We build corresponding API objects for theses and load them from the map.
            if (!_mapService.IsMapObjectTypeSupported(mapObject.Type)) return false;

            // Return false if it's a tile plugin that can be provided by a derived tile plugin provider.
            if (mapObject.Type == EntityTypeId.TilePlugin)
            {
                foreach (var provider in _tilePluginMapObjectProviders)
                {
                    var canProvide = await provider.CanProvideAsync(mapObject);
                    if (canProvide) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only for a shape linked to a non-empty id, when intrusion detection is
        /// enabled and the linked entity's type is "IntrusionAreas"; every other case keeps the
        /// shape, including a missing feature manager and an entity that is not found.
        /// </summary>
        private async Task<bool> ShapeEntityShouldBeIgnoredByTheDefaultMapObjectProvider(IMapObject mapObject)
        {
            if (mapObject.Link is null || mapObject.Link == Guid.Empty) return false;

            var intrusionEnabled = _workspaceSecurityCenterClient.FeatureManager?.IsEnabled(KnownFeatures.IntrusionDetectionId) ?? false;
            if (!intrusionEnabled) return false;

            // Only the EntityType property is requested for the linked entity.
            var entity = await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(mapObject.Link.Value, nameof(IEntity.EntityType));
            if (entity is null) return false;

            var entityType = entity.EntityType;
            if (entityType == null) return false;

            switch (entityType)
            {
                case "IntrusionAreas":
                    // We keep creating shapes for intrusion areas and do not create another one in the map
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Diffs the map's current providable objects against this provider's cached ones. An
        /// object cached but gone from the map is removed, one on the map but not cached is added,
        /// and a changed latitude or longitude counts as moved. Nothing is raised when all three
        /// lists are empty.
        /// </summary>
        private async Task InvalidateMapObjects(Guid mapId)
        {
            var toAdd = new List<IMapObject>();
            var toRemove = new List<IMapObject>();
            var toInvalidate = new List<IMapObject>();

            var map = await _cacheTask?.GetEntityAsync<MobileMapEntity>(mapId);
            if (map != null)
            {
                var mapObjects = await GetProvidableMapObjects(map, minimize: true);
                if (mapObjects != null)
                {
                    var mapObjectIds = new List<Guid>(mapObjects.Select(x => x.GuidValue));

                    // Cached objects that fail the provider check are left out of this dictionary,
                    // so they are neither removed nor updated by this pass.
                    var existingMapObjects = (await _mapService.QueryCacheAsync(_ => true, UniqueId)
                        .WhereAsync<IMapObject>(MapObjectShouldBeProvidedByTheDefaultMapObjectProvider))
                        .ToDictionary(item => item.GuidValue);

                    foreach (var mapObjectKeyPair in existingMapObjects)
                    {
                        if (!mapObjectIds.Contains(mapObjectKeyPair.Key))
                        {
                            toRemove.Add(mapObjectKeyPair.Value);
                        }
                    }

                    var toQuery = new List<IPolygonMapObject>();
                    foreach (var obj in mapObjects)
                    {
                        if (!existingMapObjects.TryGetValue(obj.GuidValue, out IMapObject mapObjectToModify))
                        {
                            toAdd.Add(obj);
                        }
                        else if (!mapObjectToModify.Latitude.Equals(obj.Latitude) || !mapObjectToModify.Longitude.Equals(obj.Longitude))
                        {
                            mapObjectToModify.Latitude = obj.Latitude;
                            mapObjectToModify.Longitude = obj.Longitude;

                            if (mapObjectToModify is IPolygonMapObject poly)
                            {
                                toQuery.Add(poly);
                            }
                            else
                            {
                                toInvalidate.Add(mapObjectToModify);
                            }
                        }
                    }

                    // Objects with points need those points rebuilt, so only the moved ids are
                    // reloaded in full and a fresh model is built to copy points from.
                    if (toQuery.Count > 0)
                    {
                        var filter = toQuery.Select(x => x.GuidValue).ToList();
                        var polyObjects = await GetProvidableMapObjects(map, minimize: false, filter: filter);
                        var polyObjectsDictionnary = new Dictionary<Guid, IMapObject>();
                        foreach (var mapObject in polyObjects)
                        {
                            polyObjectsDictionnary.Add(mapObject.GuidValue, mapObject);
                        }

                        foreach (var obj in toQuery)
                        {
                            if (polyObjectsDictionnary.TryGetValue(obj.GuidValue, out IMapObject polyObject))
                            {
                                IPolygonMapObject model = null;
                                // Only polygon, rectangle and area get a model here; for any other
                                // type model stays null and the object is skipped, so it does not
                                // reach toInvalidate.
                                if (polyObject.Type == EntityTypeId.Polygon)
                                {
                                    model = new PolygonMapObject(UniqueId, polyObject, polyObject.Link);
                                }
                                else if (polyObject.Type == EntityTypeId.Rectangle)
                                {
                                    model = new RectangleMapObject(UniqueId, polyObject, polyObject.Link);
                                }
                                else if (polyObject.Type == EntityTypeId.Area)
                                {
                                    model = new AreaPolygonMapObject(UniqueId, polyObject, polyObject.Link);
                                }

                                if (model is null)
                                {
                                    continue;
                                }

                                // Points are replaced in place on the cached object, so the
                                // instance the map already holds carries the new outline.
                                obj.Points.Clear();
                                foreach (var point in model.Points)
                                {
                                    obj.Points.Add(point);
                                }

                                toInvalidate.Add(obj);
                            }
                        }
                    }
                }
            }

            if (toAdd.Count > 0 || toRemove.Count > 0 || toInvalidate.Count > 0)
            {
                // Added objects go through CreateMapObjectsAsync, which can drop some, so added
                // may be shorter than toAdd; the removed and invalidated lists hold the cached
                // instances.
                var added = toAdd.Count > 0 ? await CreateMapObjectsAsync(map, toAdd) : new List<IMapObject>();
                FireInvalidate(new InvalidatedEventArgs(added, toRemove, toInvalidate));
            }
        }

        /// <summary>
        /// Runs on the thread pool. Linked objects become EntityMapObject, while shapes, areas and
        /// texts are reloaded in full for their points and built by type. Unlinked objects that are
        /// not shapes, areas or texts are dropped, and so are queried objects outside the five
        /// handled types.
        /// </summary>
        private Task<IList<IMapObject>> CreateMapObjectsAsync(MobileMapEntity map, IList<IMapObject> mapObjects)
        {
            return Task.Run(async () =>
            {
                var result = new List<IMapObject>();
                var toQuery = new List<Guid>();
                foreach (var mapObject in mapObjects)
                {
                    // Shapes, areas and texts must be queried through the provider to get their points information.
                    if (mapObject.IsShape() || mapObject.Type == EntityTypeId.Area || mapObject.IsText())
                    {
                        toQuery.Add(mapObject.GuidValue);
                    }
                    else
                    {
                        if (mapObject.Link.HasValue && mapObject.Link.Value != Guid.Empty)
                        {
                            result.Add(new EntityMapObject(UniqueId, mapObject, mapObject.Link.Value));
                        }
                    }
                }

                if (toQuery.Count > 0)
                {
                    // Starts from the setting's default and flips it only when the role settings
                    // hold the key with the opposite value; with a default of true and a role
                    // value of false, supportShapes is false and no shapes, areas or texts are
                    // built.
                    bool supportShapes = AdvancedSettingDefinitions.MapSupportShapes.DefaultValue;
                    if (_roleAdvancedSettingsService.ContainsKeyWithValue<bool>(AdvancedSettingDefinitions.MapSupportShapes.Name, !supportShapes))
                    {
                        supportShapes = !supportShapes;
                    }

                    if (supportShapes)
                    {
                        IEnumerable<IMobileMapObject> polyObjects = null;
                        // A failure loading the full objects is traced and leaves polyObjects
                        // null, so the linked entity objects are still returned, without any
                        // shapes.
                        try
                        {
                            polyObjects = await GetProvidableMapObjects(map, minimize: false, filter: toQuery);
                        }
                        catch (Exception e)
                        {
                            Application.Current.Trace(message: "Error while creating polygon type map objects", e);
                        }

                        if (polyObjects is not null)
                        {
                            foreach (var obj in polyObjects)
                            {
                                if (obj.Type == EntityTypeId.Area)
                                {
                                    result.Add(new AreaPolygonMapObject(UniqueId, obj, obj.Link));
                                }
                                else if (obj.Type == EntityTypeId.Polygon)
                                {
                                    result.Add(new PolygonMapObject(UniqueId, obj, obj.Link));
                                }
                                else if (obj.Type == EntityTypeId.Rectangle)
                                {
                                    result.Add(new RectangleMapObject(UniqueId, obj, obj.Link));
                                }
                                else if (obj.Type == EntityTypeId.Ellipse)
                                {
                                    result.Add(new EllipseMapObject(UniqueId, obj, obj.Link));
                                }
                                else if (obj.Type == EntityTypeId.Text)
                                {
                                    result.Add(new TextMapObject(UniqueId, obj, obj.Link));
                                }
                            }
                        }
                    }
                }

                return (IList<IMapObject>)result;
            });
        }

        /// <summary>
        /// Builds the cache on connection; CreateCacheIfNotAlreadyCreated keeps an existing one.
        /// </summary>
        private void OnWorkspaceSecurityCenterClientConnected(object sender, ConnectedEventArgs connectedEventArgs)
        {
            CreateCacheIfNotAlreadyCreated();
        }

        /// <summary>
        /// Disposes the cache and clears the field, so the next search, query or connection builds
        /// a new one.
        /// </summary>
        private void OnWorkspaceSecurityCenterClientDisconnected(object sender, DisconnectedEventArgs disconnectedEventArgs)
        {
            _cacheTask?.Dispose();
            _cacheTask = null;
        }

        /// <summary>
        /// Replaces the list rather than adding to it, so an enumeration already running in
        /// MapObjectShouldBeProvidedByTheDefaultMapObjectProvider continues over the old list; a
        /// null argument leaves an empty list.
        /// </summary>
        private void OnTilePluginMapObjectProrvidersInitOrAdded(object sender, IEnumerable<ITilePluginMapObjectProvider> newTilePluginMapObjectProviders)
        {
            _tilePluginMapObjectProviders = newTilePluginMapObjectProviders?.ToList() ?? new List<ITilePluginMapObjectProvider>();
        }

        /// <summary>
        /// Removes the handlers added in the constructor and disposes the cache before the base
        /// class disposes.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_workspaceSecurityCenterClient is not null)
                {
                    _workspaceSecurityCenterClient.Connected -= OnWorkspaceSecurityCenterClientConnected;
                    _workspaceSecurityCenterClient.Disconnected -= OnWorkspaceSecurityCenterClientDisconnected;
                    _tilePluginMapObjectProviderRegistrationService.TilePluginMapObjectProvidersInitOrAdded -= OnTilePluginMapObjectProrvidersInitOrAdded;
                }

                _cacheTask?.Dispose();
            }

            base.Dispose(isDisposing);
        }

        #endregion PRIVATE FUNCTIONS

        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Gets whether an entity map object is provided by a <see cref="DefaultMapObjectProvider"/>.
        /// </summary>
        /// <param name="mapObject">The entity map object to test.</param>
        /// <returns>Whether the <paramref name="mapObject"/> is provided by a <see cref="DefaultMapObjectProvider"/>.</returns>
        public static bool Provided(IEntityMapObject mapObject) => mapObject.ProviderId == ComponentId;

        #endregion PUBLIC FUNCTIONS

        #region FIELDS

        /// <summary>
        /// The <see cref="DefaultMapObjectProvider"/> unique identifier.
        /// </summary>
        private static readonly Guid ComponentId = new Guid("{37A5A024-DE26-47BA-8621-E21AD6FF7696}");

        #endregion FIELDS
    }
}
