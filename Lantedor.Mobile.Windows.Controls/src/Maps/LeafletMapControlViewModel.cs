/*
 * Drives a Leaflet map hosted in JavaScript through ILeafletMapJSHandler and keeps it in step with
 * the app's map objects, selection, view area and geolocation. Loading starts when the map id
 * changes: BeginLoadMap runs LoadMapAsync in the background, which builds the provider list once,
 * fetches the map entity, loads the provider and then flushes marker data buffered while the map
 * was not ready. Map object views pass through UpdateViews, which either sends marker data to
 * JavaScript or buffers it, and subscribes to each view's Updated event so later changes are
 * batched by a debouncer. Events raised from JavaScript come back as selection, cluster,
 * marker-added and view-changed handlers, and the view-changed handler also completes the pending
 * task awaited by MoveToRegionAsync and SetViewAsync.
 */
using Lantedor.Client;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Custom;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Esri;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Google;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Image;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.WMS;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Lantedor.Sdk.Rest.Client.Client.Enumerations.Guids;

namespace Lantedor.Mobile.Windows.Controls.Maps
{
    public class LeafletMapControlViewModel : MapEngineViewModel, ILeafletMapEngine
    {
        #region Constant

        /// <summary>
        /// Fixed marker id for the search pin, so at most one search pin exists and ClearSearchPin
        /// can remove it without tracking it.
        /// </summary>
        private const string SearchPinId = "pin";
        /// <summary>
        /// Lowest zoom used when automatic tracking starts; a higher current zoom is kept.
        /// </summary>
        private const int AutomaticUserTrackingZoomLevel = 5;

        #endregion

        #region Fields

        /// <summary>
        /// Set by SetHandler and cleared by Destroy; Clear, LoadMapAsync and UpdateViews treat a
        /// null value as meaning no JavaScript side is attached yet.
        /// </summary>
        private IJSHandler _jsHandler;
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly IMapService _mapService;
        private readonly IToastMessageService _toastMessageService;
        private readonly IPermissionsService _permissionsService;
        private readonly IGeolocationService _geolocationService;
        private readonly ILeafletMapObjectMarkerDataFactoryService _leafletMapObjectMarkerDataFactoryService;

        private IMapEntity _currentMap;
        private IMapProviderInfo _currentMapProvider;
        private MapOptions _leafletMapOptions;

        private bool _isMapLoaded;
        private bool _isDisposed;

        /// <summary>
        /// Starts as _emptyProvider and is replaced by the loaded map entity's ProviderId.
        /// </summary>
        private Guid _providerId;

        /// <summary>
        /// Minimum RestVersion needed before WMS and custom providers are created in
        /// CreateMapProvidersInfoAsync.
        /// </summary>
        private readonly Version _restVersion591 = new(2, 2, 1);

        /// <summary>
        /// Filled once on the first load and reused by later loads; entries can be null for
        /// providers this class does not recognise.
        /// </summary>
        private List<IMapProviderInfo> _providersInfo = new();
        /// <summary>
        /// Maps whose ProviderId equals this id skip provider lookup and loading entirely in
        /// LoadMapAsync.
        /// </summary>
        private readonly Guid _emptyProvider = DefaultMapId;

        /// <summary>
        /// Every view this class has subscribed to; used to unsubscribe on Clear and Remove, to
        /// find objects for a clicked cluster and to pick views to prefetch.
        /// </summary>
        private readonly HashSet<IMapObjectView> _allMapObjectViews = new();

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Views whose Updated event fired since the last debounced flush, without duplicates;
        /// guarded by its own lock.
        /// </summary>
        private readonly List<IMapObjectView> _viewInvalidates = new();
        /// <summary>
        /// Marker ids reported by JavaScript since the last prefetch flush, without duplicates;
        /// guarded by its own lock.
        /// </summary>
        private readonly List<Guid> _markersAdded = new();
        private readonly Debouncer _invalidatesDebouncer;
        private readonly Debouncer _prefetchEntitiesDebouncer;
        /// <summary>
        /// Marker data received before the map finished loading; also serves as the lock that keeps
        /// buffering and flushing atomic with changes to _isMapLoaded.
        /// </summary>
        private readonly List<LeafletMapObjectMarkerDataBase> _mapObjectsToAddOnLoad = new();
        private readonly bool _isiOSDevice;
        /// <summary>
        /// Completed by OnViewChanged; MoveToRegionAsync and SetViewAsync replace it and await it,
        /// cancelling the previous one so an earlier awaiter does not wait on a view change that
        /// now belongs to a newer call.
        /// </summary>
        private TaskCompletionSource<bool> _setViewAnimationFinishedTaskCompletionSource;

        #endregion

        #region Properties

        /// <summary>
        /// Interacts directly with Javascript leafletJS.
        /// </summary>
        public ILeafletMapJSHandler LeafletMapJSHandler { get; private set; }

        public Thickness Padding
        {
            get => _padding;
            set => SetProperty(ref _padding, value);
        }
        private Thickness _padding;
        /// <summary>
        /// The current view area (bounds)
        /// </summary>
        public override IBounds ViewArea { get; set; }

        public bool GeoLocalised { get; set; }

        public override bool IsEllipseMapObjectSupported => true;
        public override bool IsTextMapObjectSupported => true;
        /// <summary>
        /// A new list is built on every read; SupportsGeolocationMode checks against it.
        /// </summary>
        public IList<GeolocationMode> SupportedGeolocationMode => new List<GeolocationMode>() { GeolocationMode.Disabled, GeolocationMode.AutomaticUserTracking };
        public override IEnumerable<MapType> SupportedMapTypes { get; } = new List<MapType>() { MapType.Leaflet };

        #endregion

        #region Events

        public event EventHandler<EntitySelectedEventArg> ItemSelected;
        public event EventHandler MapUserInteractionDisabledGeolocation;

        #endregion

        #region Constructor

        public LeafletMapControlViewModel(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            IUserIdentityClaimsService userIdentityClaimsService,
            IMapService mapService,
            IToastMessageService toastMessageService,
            IPermissionsService permissionsService,
            ILeafletMapJSHandler leafletMapJsHandler,
            IGeolocationService geolocationService,
            IGeneralPersistentSettings generalPersistentSettings,
            ILeafletMapObjectMarkerDataFactoryService leafletMapObjectMarkerDataFactoryService,
            AppLifeCycleEvent appLifeCycleEvent,
            IDeviceInfoService deviceInfoService,
            IThreadService threadService,
            ILogger<LeafletMapControlViewModel> logger,
            ICommandBuilder commandBuilder) : base(workspaceSecurityCenterClient, mapService, generalPersistentSettings, geolocationService, permissionsService, appLifeCycleEvent, deviceInfoService, logger, threadService, commandBuilder)
        {
            LeafletMapJSHandler = leafletMapJsHandler;
            _permissionsService = permissionsService;
            _geolocationService = geolocationService;
            _mapService = mapService;
            _userIdentityClaimsService = userIdentityClaimsService;
            _providerId = _emptyProvider;
            _toastMessageService = toastMessageService;
            // Both debouncers are built with the same arguments; each one calls its callback on a
            // batch collected by the matching event handler.
            _invalidatesDebouncer = new Debouncer(true, OnPerformInvalidates, 250, 2000);
            _prefetchEntitiesDebouncer = new Debouncer(true, OnPrefetchAddedEntities, 250, 2000);
            _isiOSDevice = deviceInfoService.DeviceOS == DeviceOS.iOS;

            // These subscriptions are undone in Destroy; adding one here without removing it there
            // keeps this instance alive through the handler.
            _mapService.SelectedLocatableObjectChanged += OnSelectedLocatableObjectChanged;
            LeafletMapJSHandler.MapObjectViewSelected += OnMapObjectViewSelected;
            LeafletMapJSHandler.GeolocationTrackingChanged += OnGeolocationTrackingChanged;
            LeafletMapJSHandler.MarkerAdded += OnMarkerAdded;
            LeafletMapJSHandler.ViewChanged += OnViewChanged;
            LeafletMapJSHandler.ClusterClicked += OnClusterClicked;

            _leafletMapObjectMarkerDataFactoryService = leafletMapObjectMarkerDataFactoryService;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Any map id change restarts loading, cancelling a load still in progress.
        /// </summary>
        public override void SetMapId(Guid mapId)
        {
            base.SetMapId(mapId);

            OnMapIdChanged();
        }

        /// <summary>
        /// The base class records the views first; UpdateViews then sends or buffers their marker
        /// data and subscribes to their updates.
        /// </summary>
        public override void Add(IEnumerable<IMapObjectView> views)
        {
            base.Add(views);
            UpdateViews(views);
        }

        public void AddRoute(IList<GeoCoordinate> points)
        {
        }

        /// <summary>
        /// The bottom padding is a fraction of the map height and half of it is passed as the
        /// second entry of the bottom-right padding, the first entry being 0; with MapHeight 800
        /// and a ratio of 0.5, paddingBottom is 400 and the options carry [0, 200].
        /// </summary>
        public override void CenterMapObjectView(IMapObject locatable, double bottomPaddingRatio = 0)
        {
            var coordinate = new GeoCoordinate(locatable.Latitude, locatable.Longitude);
            var paddingBottom = MapHeight * bottomPaddingRatio;
            var paddingBottomRight = new[] { 0, paddingBottom / 2 };
            var options = new SetViewOptions()
            {
                PaddingBottomRight = paddingBottomRight
            };
            LeafletMapJSHandler.SetView(coordinate, options);
        }

        /// <summary>
        /// A ratio of 1 gives a bottom padding equal to the full map height, of which half is sent;
        /// with MapHeight 600 the options carry [0, 300].
        /// </summary>
        public override void CenterMapObjectInTopHalf(IMapObject locatable)
        {
            var ratio = 1.0;
            CenterMapObjectView(locatable, ratio);
        }

        /// <summary>
        /// GeoLocalised, set from the loaded map entity, decides between geographic bounds and
        /// image bounds for the same inputs.
        /// </summary>
        public IBounds CreateBounds(GeoCoordinate geoCoordinate, double width, double height)
        {
            return GeoLocalised ? new GeoBounds(geoCoordinate, width, height) : new ImageBounds(geoCoordinate, width, height);
        }

        public IBounds CreateBounds(GeoCoordinate topLeftCoordinate, GeoCoordinate bottomRightCoordinate)
        {
            return GeoLocalised ? new GeoBounds(topLeftCoordinate, bottomRightCoordinate) : new ImageBounds(topLeftCoordinate, bottomRightCoordinate);
        }

        /// <summary>
        /// Removes every item from the JavaScript map and drops all view subscriptions, but only
        /// once a JavaScript handler is attached.
        /// </summary>
        public override void Clear()
        {
            if (_jsHandler != null)
            {
                LeafletMapJSHandler.ClearAllItems();
                _allMapObjectViews.ForEach(v => v.Updated -= OnMapObjectViewUpdated);
                _allMapObjectViews.Clear();
            }
        }

        /// <summary>
        /// Clears geolocation selection by calling IMapService.SelectAsync with a null.
        /// </summary>
        public void ClearSelection()
        {
            _mapService?.SelectAsync(null);
        }

        /// <summary>
        /// A null region is ignored, and the animated flag is not passed on to FitBounds.
        /// </summary>
        public override void MoveToRegion(IBounds bounds, bool animated)
        {
            if (bounds == null)
                return;

            var adjustedBounds = bounds;

            // A center at NullIsland is replaced by the current provider's bounds at MaxZoom, when
            // a provider is loaded and returns bounds.
            if (bounds.Center.Equals(GeoCoordinate.NullIsland))
            {
                var locations = _currentMapProvider?.GetBounds(MaxZoom);
                if (locations != null)
                {
                    (GeoCoordinate topLeft, GeoCoordinate bottomRight) = locations.ToCoordinateBounds();
                    adjustedBounds = CreateBounds(topLeft, bottomRight);
                }
            }

            // Crops the region to the control's width-to-height ratio before fitting; a 400 by 800
            // control gives a ratio of 0.5.
            var cropped = GeoMath.CropBoundsToAspectRatio(adjustedBounds, MapWidth / MapHeight);

            // ViewArea is set before FitBounds, so when JavaScript reports these same bounds back,
            // OnViewChanged takes its early path and only completes the pending task.
            ViewArea = cropped;
            RaiseViewChanged();

            LeafletMapJSHandler.FitBounds(cropped, null);
        }

        /// <summary>
        /// Completes when OnViewChanged next fires; a later call to this method or SetViewAsync
        /// cancels this await.
        /// </summary>
        public override async Task MoveToRegionAsync(IBounds bounds, bool animated)
        {
            _setViewAnimationFinishedTaskCompletionSource?.TrySetCanceled();
            _setViewAnimationFinishedTaskCompletionSource = new TaskCompletionSource<bool>();

            MoveToRegion(bounds, animated);

            await _setViewAnimationFinishedTaskCompletionSource.Task;
        }


        public override void SetView(GeoCoordinate coordinate, int? zoomLevel = null)
            => LeafletMapJSHandler.SetView(coordinate, zoomLevel, options: null);

        /// <summary>
        /// Follows the same completion rule as MoveToRegionAsync, through OnViewChanged.
        /// </summary>
        public override async Task SetViewAsync(GeoCoordinate coordinate, int? zoomLevel = null)
        {
            _setViewAnimationFinishedTaskCompletionSource?.TrySetCanceled();
            _setViewAnimationFinishedTaskCompletionSource = new TaskCompletionSource<bool>();
            LeafletMapJSHandler.SetView(coordinate, zoomLevel, options: null);
            await _setViewAnimationFinishedTaskCompletionSource.Task;
        }


        public void PanBy(double x, double y) => LeafletMapJSHandler.PanBy(x, y, null);

        /// <summary>
        /// Does nothing for a null or empty sequence; otherwise removes the markers by GuidValue
        /// and then unsubscribes and forgets each view.
        /// </summary>
        public override void Remove(IEnumerable<IMapObjectView> views)
        {
            if (LeafletMapJSHandler != null && views?.Count() > 0)
            {
                LeafletMapJSHandler.RemoveItems(views.Select(v => v.MapObject.GuidValue));

                views.ForEach(v => { v.Updated -= OnMapObjectViewUpdated; _allMapObjectViews.Remove(v); });
            }
        }

        /// <summary>
        /// The selection request is not awaited, so the returned task is complete even while
        /// SelectAsync is still running.
        /// </summary>
        public Task Select(IMapObject item)
        {
            if (CanHandleMapObjectSelection())
                _mapService?.SelectAsync(item);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Any earlier search pin is removed first, so the fixed SearchPinId is never added twice;
        /// iOS devices get a different icon class and type than other devices.
        /// </summary>
        public override void SetSearchPin(SearchPinInfo pin)
        {
            ClearSearchPin();

            MarkerClassNameIcon icon = null;
            string type;
            if (_isiOSDevice)
            {
                icon = new MarkerClassNameIcon
                {
                    Color = "#0000FF",
                    IconClassName = MapObjectType.GenIcons.IOSPin
                };
                type = "ios_pin";
            }
            else
            {
                icon = new MarkerClassNameIcon()
                {
                    Color = "#0000FF",
                    IconClassName = MapObjectType.GenIcons.AndroidPin
                };
                type = "google_pin";
            }

            LeafletMapJSHandler.AddMapObjectToMap(new LeafletMapObjectMarkerData()
            {
                Id = SearchPinId,
                Type = type,
                Icon = icon,
                Name = pin.Title,
                Latitude = pin.Location.Latitude,
                Longitude = pin.Location.Longitude,
            });
        }

        public override void ClearSearchPin()
        {
            LeafletMapJSHandler.RemoveItem(SearchPinId);
        }

        /// <summary>
        /// Runs in the background; a Denied location permission only logs and leaves tracking
        /// unchanged, while any other status goes on.
        /// </summary>
        public override void SetGeolocationMode(GeolocationMode userTrackingMode)
        {
            _ = Task.Run(async () =>
            {
                var permissionStatus = await _permissionsService.GetPermission(Permission.Location).CheckStatusAsync();

                if (permissionStatus == PermissionStatus.Denied)
                {
                    Logger.LogDebug("Error: can't set tracking since Location permission is not granted or geolocation is not enabled on this device");
                    return;
                }

                if (userTrackingMode == GeolocationMode.Disabled)
                    LeafletMapJSHandler.SetGeolocationTrackingEnabled(false, CurrentZoomLevel);
                else
                {
                    // With CurrentZoomLevel 3 tracking starts at zoom 5; with 12 it stays at 12.
                    int desiredZoomLevel = Math.Max(AutomaticUserTrackingZoomLevel, CurrentZoomLevel);
                    LeafletMapJSHandler.SetGeolocationTrackingEnabled(true, desiredZoomLevel);
                }
            });
        }

        public override bool SupportsGeolocationMode(GeolocationMode geolocationMode) { return SupportedGeolocationMode.Contains(geolocationMode); }

        /// <summary>
        /// Clears the selection both in the map service and in JavaScript.
        /// </summary>
        public override Task Unselect(IMapObject item)
        {
            _mapService?.SelectAsync(null);

            LeafletMapJSHandler.ClearSelection();

            return Task.CompletedTask;
        }

        public override void Zoom(bool zoomingIn)
        {
            if (zoomingIn)
            {
                LeafletMapJSHandler.ZoomIn();
            }
            else
            {
                LeafletMapJSHandler.ZoomOut();
            }
        }

        /// <summary>
        /// Cancels and disposes any load still in progress before starting a new one, so only the
        /// latest load runs past its cancellation checks.
        /// </summary>
        public void BeginLoadMap()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            _cancellationTokenSource = new CancellationTokenSource();
            _ = Task.Run(() => LoadMapAsync(_cancellationTokenSource.Token));
        }

        /// <summary>
        /// Reloads the whole map: clears the previous one, resolves the provider for the current
        /// MapId, loads it into JavaScript, flushes buffered markers and finally calls InitView.
        /// Cancellation is checked after each await that precedes a JavaScript call, so a
        /// superseded load stops before changing the map.
        /// </summary>
        public async Task LoadMapAsync(CancellationToken token = default)
        {
            if (_isMapLoaded)
            {
                LeafletMapJSHandler.ClearMap();
            }

            // The map counts as not loaded until the buffered markers are flushed. Until then,
            // UpdateViews buffers marker data in _mapObjectsToAddOnLoad instead of sending it to Leaflet.
            _isMapLoaded = false;

            // Without an attached JavaScript handler nothing loads, and markers stay buffered
            // until a later load.
            if (_jsHandler == null)
                return;

            ClearSelection();

            // The provider list is built on the first load only and reused after that.
            if (!_providersInfo.Any())
                _providersInfo = await CreateMapProvidersInfoAsync();

            if (token.IsCancellationRequested) return;

            // Only the properties used below are requested from the entity.
            var mapEntity = await WorkspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(MapId,
                nameof(IMapEntity.Name),
                nameof(IMapEntity.GeoLocalized),
                nameof(IMapEntity.MaxZoom),
                nameof(IMapEntity.ProviderId));

            if (mapEntity != null && !token.IsCancellationRequested)
            {
                _currentMap = mapEntity;
                MaxZoom = mapEntity.MaxZoom;
                GeoLocalised = mapEntity.GeoLocalized;

                _providerId = mapEntity.ProviderId;

                // For a map with the empty provider id nothing further runs, so _isMapLoaded stays
                // false and UpdateViews keeps buffering.
                if (!_providerId.Equals(_emptyProvider))
                {
                    // The null check handles entries that CreateMapProvidersInfoAsync returns as
                    // null for providers it does not recognise.
                    var providerInfo = _providersInfo.FirstOrDefault(p => p?.ProviderTypeId.Equals(_providerId) == true);

                    if (!ValidateMapProvider(providerInfo))
                    {
                        if (_toastMessageService != null)
                        {
                            // The message always names the map; the second line blames a licence
                            // when a provider was found and an unknown provider otherwise.
                            string message = string.Format(ResourcesProvider.GetString("STE_MESSAGE_ERROR_CANT_OPEN_MAP"), mapEntity.Name) + Environment.NewLine +
                                                            (providerInfo != null ?
                                                            string.Format(ResourcesProvider.GetString("STE_LICENSE_INVALID_LICENSE_FOR_PROVIDER"), providerInfo.Type) :
                                                            ResourcesProvider.GetString("STE_MESSAGE_ERROR_UNKNOWN_MAP_PROVIDER"));

                            ThreadService.InvokeOnMainThreadAsync(new Action(() => { _toastMessageService.DisplayLongToast(message); })).FireAndForget();

                            // Marks the map as loaded even though nothing was drawn, so later
                            // UpdateViews calls go to the JavaScript handler instead of the
                            // buffer.
                            _isMapLoaded = true;
                            return;
                        }
                    }

                    _currentMapProvider = providerInfo;

                    if (providerInfo != null)
                    {
                        var providerOptions = await providerInfo.GetOptionsAsync(new MapProviderParameters(mapEntity, WorkspaceSecurityCenterClient.Directory));

                        if (token.IsCancellationRequested) return;

                        // Map options go to JavaScript before the provider layer, which is loaded
                        // with the same provider options.
                        LeafletMapJSHandler.LoadMap(GetLeafletMapOptions(mapEntity, providerInfo, providerOptions));
                        await LeafletMapJSHandler.LoadProviderAsync(providerInfo.Type, providerOptions);
                    }

                    // Flushing the buffer and setting the flag under the same lock as UpdateViews
                    // means no marker data can be added to the buffer after it is emptied.
                    lock (_mapObjectsToAddOnLoad)
                    {
                        if (_mapObjectsToAddOnLoad.Count > 0)
                        {
                            LeafletMapJSHandler.AddOrUpdateMapObjects(_mapObjectsToAddOnLoad);
                            _mapObjectsToAddOnLoad.Clear();
                        }
                        // After this, UpdateViews sends markers directly.
                        _isMapLoaded = true;
                    }

                    // This must run last. It also sets _isMapLoaded.
                    InitView();
                }
            }
        }

        /// <summary>
        /// Must be called before loading; LoadMapAsync returns early while no handler is set.
        /// </summary>
        public void SetHandler(IJSHandler handler)
        {
            _jsHandler = handler;
            LeafletMapJSHandler.SetJSHandler(handler);
        }

        /// <summary>
        /// The options object is created once and reused: clustering settings and the attribution
        /// margin come from the first call, and Padding changes after that do not alter the margin.
        /// The fields reset below are cleared on every call so that values set by one provider's
        /// ApplyProviderSpecificMapOptions do not carry over to the next map.
        /// </summary>
        private MapOptions GetLeafletMapOptions(IMapEntity mapEntity, IMapProviderInfo mapProviderInfo, IMapProviderOptions mapProviderOptions)
        {
            if (_leafletMapOptions == null)
            {
                _leafletMapOptions = MapOptions.CreateDefault();

                _leafletMapOptions.Clustering.MaxClusterRadius = 100;
                _leafletMapOptions.Clustering.ZoomToBoundsOnClick = false;
                _leafletMapOptions.Clustering.RemoveOutsideVisibleBounds = false;
                if (Padding.Bottom > 0)
                {
                    //The bottom attribution margin is used to display the map provider attributions to user
                    _leafletMapOptions.AttributionMargin = new AttributionMargin(0, 0, 0, Padding.Bottom);
                }
            }

            _leafletMapOptions.BounceAtZoomLimits = false;
            _leafletMapOptions.MinZoom = 1;
            _leafletMapOptions.MaxZoom = mapEntity.MaxZoom;
            _leafletMapOptions.Crs = null;
            _leafletMapOptions.GeoReferencedImageCRS = null;
            _leafletMapOptions.MaxBounds = null;

            // The provider may replace both the options and its own provider options through the
            // ref parameters.
            mapProviderInfo.ApplyProviderSpecificMapOptions(ref _leafletMapOptions, ref mapProviderOptions);

            return _leafletMapOptions;
        }

        /// <summary>
        /// Ignores calls after disposal and empty input. Marker data is built outside the lock;
        /// only the choice between sending and buffering is made under it.
        /// </summary>
        private void UpdateViews(IEnumerable<IMapObjectView> views)
        {
            if (!_isDisposed && views != null && views.Any())
            {
                var markerDataList = _leafletMapObjectMarkerDataFactoryService.GetMarkerData(views);
                
                //The Leaflet map might not be loaded yet when mapEntity arrives or when a load item request comes back
                lock (_mapObjectsToAddOnLoad)
                {
                    if (_isMapLoaded && _jsHandler != null)
                    {
                        // Icons are registered for every view except mobile users and mobile apps,
                        // but marker data is sent for all of them.
                        LeafletMapJSHandler.AddMapObjectViewIconsIfNotExist(views.Where(v => !v.MapObject.Type.Equals(EntityTypeId.MobileUser) && !v.MapObject.Type.Equals(EntityTypeId.MobileApp)));
                        LeafletMapJSHandler.AddOrUpdateMapObjects(markerDataList);
                    }
                    else
                    {
                        _mapObjectsToAddOnLoad.AddRange(markerDataList); //The _mapObjectsToAddOnLoad list will be emptied when map is loaded.
                    }
                }
                
                // Each view is subscribed once, however often it passes through here, since the
                // set check prevents a second handler.
                views.ForEach(view =>
                {
                    if (!_allMapObjectViews.Contains(view))
                    {
                        _allMapObjectViews.Add(view);
                        view.Updated += OnMapObjectViewUpdated;
                    }
                });
            }
        }

        /// <summary>
        /// A missing provider is invalid; an image provider is accepted even when IsValid is false,
        /// and any other type must report IsValid.
        /// </summary>
        private bool ValidateMapProvider(IMapProviderInfo mapProviderInfo)
        {
            bool mapProviderMissing = mapProviderInfo == null || (!mapProviderInfo.IsValid && mapProviderInfo.Type != MapProviderType.Image);

            return !mapProviderMissing;
        }

        /// <summary>
        /// Reached only from LoadMapAsync after the buffer flush.
        /// </summary>
        private void InitView()
        {
            _isMapLoaded = true;

            if (LeafletMapJSHandler == null)
                return;

            OnLoaded();

            // Runs in the background and shows the device position only when location permission
            // is not Denied and the current map is not known to be non-geolocalised.
            _ = Task.Run(async () =>
            {
                var permissionStatus = await _permissionsService.GetPermission(Permission.Location).CheckStatusAsync();

                if (permissionStatus == PermissionStatus.Denied || _currentMap?.GeoLocalized == false)
                    return;

                DeviceGeolocation location = await _geolocationService.GetPositionAsync();

                if (location != null)
                {
                    LeafletMapJSHandler.SetGeolocationEnabled(true, CurrentZoomLevel);
                    LeafletMapJSHandler.UpdateGeolocationMarkerPosition(location.Latitude, location.Longitude, location.Heading);
                }
            });

            // Reapplies the last known view area on the new map; MoveToRegion returns at once when
            // it is null.
            MoveToRegion(ViewArea, false);
        }

        /// <summary>
        /// The image provider is always first, with Guid.Empty as its type id, whether or not the
        /// system configuration can be read.
        /// </summary>
        private async Task<List<IMapProviderInfo>> CreateMapProvidersInfoAsync()
        {
            var providersInfo = new List<IMapProviderInfo> { new ImageMapProviderInfo(Guid.Empty, WorkspaceSecurityCenterClient, () => _userIdentityClaimsService.UserToken.Token) }; //Always add image provider

            var systemConfig = await WorkspaceSecurityCenterClient.GetEntityAsync<ISystemConfigurationEntity>(SystemConfiguration, "MappingType");

            if (systemConfig != null)
            {
                var providers = await systemConfig.GetMapProvidersAsync();

                if (providers != null)
                {
                    // Unrecognised providers map to null, as do WMS and PlanManager providers when
                    // RestVersion is below _restVersion591, and those nulls stay in the list.
                    providersInfo.AddRange(providers.Select(p =>
                    {
                        MapProviderInfo info = null;
                        if (p.Type.Equals(MapProviders.ArcGIS))
                        {
                            info = new EsriMapProviderInfo(p.Type);
                        }
                        else if (p.Type.Equals(MapProviders.Google) ||
                                 p.Type.Equals(MapProviders.GoogleTerrain) ||
                                 p.Type.Equals(MapProviders.GoogleSatellite))
                        {
                            info = new GoogleMapProviderInfo(p.Type, p.LicenseKey);
                        }
                        else if (p.Type.Equals(MapProviders.Bing) ||
                                  p.Type.Equals(MapProviders.BingHybrid) ||
                                  p.Type.Equals(MapProviders.BingSatellite))
                        {
                            info = new BingProviderInfo(p.Type, p.LicenseKey);
                        }
                        else if (WorkspaceSecurityCenterClient.RestVersion >= _restVersion591)
                        {
                            if (p.MappingType == "Wms")
                            {
                                info = new WMSMapProviderInfo(p.Type, p.UrlAddress, p.MapServers);
                            }
                            else if (p.MappingType == "PlanManager")
                            {
                                info = new CustomMapProviderInfo(p.Type, p.UrlAddress);
                            }
                        }

                        return info;
                    }));
                }
            }

            return providersInfo;
        }

        private void OnMapIdChanged()
        {
            BeginLoadMap();
        }
        /// <summary>
        /// An empty id list does nothing; otherwise the matching map objects among the known views
        /// are exposed on the main thread.
        /// </summary>
        public void OnClusterClicked(object sender, IList<Guid> ids)
        {
            if (ids.Count > 0)
            {
                ThreadService.InvokeOnMainThreadAsync(new Action(() =>
                    {
                        _mapService.ExposeItems(_allMapObjectViews.Select(m => m.MapObject).Where(m => ids.Contains(m.GuidValue)).ToList());
                    })).FireAndForget();
            }
        }

        /// <summary>
        /// Only a change to disabled is handled: the event is raised with null arguments and the
        /// mode is set to Disabled; enabling reports are ignored.
        /// </summary>
        private void OnGeolocationTrackingChanged(object sender, (bool, int) trackingParameters)
        {
            if (trackingParameters.Item1 == false)
            {
                MapUserInteractionDisabledGeolocation?.Invoke(this, null);
                GeolocationMode = GeolocationMode.Disabled;
            }
        }

        /// <summary>
        /// ItemSelected is raised before the selection request, which is not awaited.
        /// </summary>
        private void OnMapObjectViewSelected(object sender, Guid id)
        {
            ItemSelected?.Invoke(this, new EntitySelectedEventArg(id));
            _mapService?.SelectAsync(id);
        }

        /// <summary>
        /// Each view appears at most once in the batch, but every update restarts the debouncer, so
        /// repeated updates of one view lead to one UpdateViews call per flush.
        /// </summary>
        private void OnMapObjectViewUpdated(object sender, EventArgs e)
        {
            //Accumulate view updates before notifying engine
            if (sender is IMapObjectView mapObjectView)
            {
                lock (_viewInvalidates)
                {
                    if (!_viewInvalidates.Contains(mapObjectView))
                    {
                        _viewInvalidates.Add(mapObjectView);
                    }
                    _invalidatesDebouncer.Trigger();
                }
            }
        }

        /// <summary>
        /// Only an id not already waiting in the batch triggers the debouncer.
        /// </summary>
        public void OnMarkerAdded(object sender, Guid id)
        {
            lock (_markersAdded)
            {
                if (!_markersAdded.Contains(id))
                {
                    _markersAdded.Add(id);
                    _prefetchEntitiesDebouncer.Trigger();
                }
            }
        }

        /// <summary>
        /// The batch is copied and cleared under the lock, so updates arriving while UpdateViews
        /// runs go into the next batch instead of being lost.
        /// </summary>
        private void OnPerformInvalidates()
        {
            var views = new List<IMapObjectView>();
            lock (_viewInvalidates)
            {
                views.AddRange(_viewInvalidates); //Copies the items
                _viewInvalidates.Clear(); //Clears the list of items to invalidate
            }
            UpdateViews(views);
        }

        /// <summary>
        /// Copies and clears the batch under the lock, then prefetches the entity of each known
        /// entity view whose object id was reported; ids with no matching view are dropped.
        /// </summary>
        private void OnPrefetchAddedEntities()
        {
            var entitiesAdded = new List<Guid>();
            lock (_markersAdded)
            {
                entitiesAdded.AddRange(_markersAdded); //Copies the items
                _markersAdded.Clear(); //Clears the list of items
            }
            
            _allMapObjectViews.ForEach(mapObjectView =>
            {
                if (entitiesAdded.Contains(mapObjectView.MapObject.GuidValue) && //compare id
                    mapObjectView is IEntityMapObjectView entityMapObjectView) //Determine if we need an entity
                {
                    entityMapObjectView.PrefetchEntity().FireAndForget(); //By calling prefetch we cache the entity and avoid the latency when android tries to grab it to enable/disable selection
                }
            });
        }

        /// <summary>
        /// Only a non-null selection is forwarded; a cleared selection does not change the
        /// JavaScript selection here.
        /// </summary>
        private void OnSelectedLocatableObjectChanged(object sender, IMapObject locatable)
        {
            if (locatable != null)
            {
                LeafletMapJSHandler.Select(locatable.GuidValue, false);
            }
        }
        /// <summary>
        /// Receives the bounds and zoom reported by JavaScript after each view change. Before the
        /// map is loaded, or when the bounds equal the current ViewArea, it only completes the
        /// pending task; otherwise it stores the new area, raises the view change, sets
        /// CurrentZoomLevel on the main thread and then completes the task.
        /// </summary>
        public void OnViewChanged(object sender, (GeoCoordinate topLeft, GeoCoordinate bottomRight, int zoom) coordinates)
        {
            var (topLeft, bottomRight, zoom) = coordinates;
            var newViewArea = CreateBounds(topLeft, bottomRight);

            if (!_isMapLoaded || ViewArea?.Equals(newViewArea) == true)
            {
                _setViewAnimationFinishedTaskCompletionSource?.TrySetResult(true);
                return; //Set view called with no zoom change
            }
            ViewArea = newViewArea;
            RaiseViewChanged();

            ThreadService.InvokeOnMainThreadAsync(() =>
                 CurrentZoomLevel = zoom).FireAndForget();

            _setViewAnimationFinishedTaskCompletionSource?.TrySetResult(true);
        }

        /// <summary>
        /// Setting _isDisposed makes UpdateViews ignore further views, and the handlers subscribed
        /// in the constructor are removed. base.Destroy runs in the finally block, so it is called
        /// even if unsubscribing throws.
        /// </summary>
        protected override void Destroy(bool destroying)
        {
            try
            {
                if (destroying)
                {
                    _isDisposed = true;
                    _jsHandler = null;
                    _mapService.SelectedLocatableObjectChanged -= OnSelectedLocatableObjectChanged;
                    LeafletMapJSHandler.MapObjectViewSelected -= OnMapObjectViewSelected;
                    LeafletMapJSHandler.GeolocationTrackingChanged -= OnGeolocationTrackingChanged;
                    LeafletMapJSHandler.MarkerAdded -= OnMarkerAdded;
                    LeafletMapJSHandler.ViewChanged -= OnViewChanged;
                    LeafletMapJSHandler.ClusterClicked -= OnClusterClicked;
                    LeafletMapJSHandler = null;
                }
            }
            finally
            {
                base.Destroy(true);
            }
        }
        #endregion
    }
}
