/*
 * Drives a map control through bindable state: moves are requested by assigning a new MapCamera,
 * and the control reports back through VisibleRegion, OnRegionMovedCommand and, on Android, a
 * geolocation behavior's camera command. Adds, removes, selection and search pins go to an
 * IMapListener attached by SetListener, and selection goes to the map service first. On Android
 * the geolocation behavior stays in Behaviors only while user location permission is granted, and
 * the last requested mode is applied when the behavior is added. A long press offers incident,
 * surrounding-search and street view actions, and Destroy releases the listener, the subscription
 * and the behavior.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using System.Collections.Generic;
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Interfaces.Services.Role;
using Microsoft.Extensions.Logging;
using Lantedor.Resources;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Core.Events;
using Lantedor.Workspace;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Effects;

namespace Lantedor.Mobile.Windows.Controls.Extended
{
	public class ExtendedMapControlViewModel : MapEngineViewModel, IExtendedMapEngine
	{
		#region Public Properties
		/// <summary>
		/// Clustering is always on. The two thresholds below start from the advanced-setting
		/// defaults and are replaced in the constructor when the role defines them.
		/// </summary>
		public bool EnableClustering => true;
		public int MinClusterSize { get; private set; } = AdvancedSettingDefinitions.MinClusterSize.DefaultValue;
		public int MaxItemsUnderClusterToExplode { get; private set; } = AdvancedSettingDefinitions.MaxItemsUnderClusterToExplode.DefaultValue;

		public override IEnumerable<MapType> SupportedMapTypes { get; } =
			new List<MapType> { MapType.Hybrid, MapType.Street };

		/// <summary>
		/// Bound list of behaviors for the map. UpdateShowLocation changes this list in place to
		/// add or remove the Android geolocation behavior.
		/// </summary>
		private IList<Microsoft.Maui.Controls.Behavior> _behaviors;

		public IList<Microsoft.Maui.Controls.Behavior> Behaviors
		{
			get => _behaviors;
			set => SetProperty(ref _behaviors, value);
		}


		/// <summary>
		/// Null when there is no map service.
		/// </summary>
		public IMapObject CurrentSelection => _mapService?.SelectedLocatableObject;

		private Microsoft.Maui.Maps.MapSpan _visibleRegion;

		/// <summary>
		/// Set by the map control as the visible area changes. OnPropertyChanged turns each change
		/// into RaiseViewChanged.
		/// </summary>
		public Microsoft.Maui.Maps.MapSpan VisibleRegion
		{
			get => _visibleRegion;
			set => SetProperty(ref _visibleRegion, value);
		}

        private MapCamera _mapCamera;

        /// <summary>
        /// Every move assigns a new camera instance, so a property change is raised even for a
        /// repeated position.
        /// </summary>
        public MapCamera MapCamera
        {
            get => _mapCamera;
            set => SetProperty(ref _mapCamera, value);
        }


        private IActionCommand _onRegionMovedCommand;

        /// <summary>
        /// Built in the constructor. The map control invokes it when a region move finishes, which
        /// completes any pending MoveToRegionAsync or SetViewAsync.
        /// </summary>
        public IActionCommand OnRegionMovedCommand
        {
            get => _onRegionMovedCommand;
            set => SetProperty(ref _onRegionMovedCommand, value);
        }

        /// <summary>
        /// The getter stays null until the map first reports a visible region. The setter always
        /// animates the move.
        /// </summary>
        public override IBounds ViewArea
        {
            get => VisibleRegion?.ToGeoBounds();
            set => SetViewArea(value, true);
        }

        /// <summary>
        /// A new list is built on each read; SupportsGeolocationMode checks it on every call.
        /// </summary>
        public IList<GeolocationMode> SupportedGeolocationMode { get => new List<GeolocationMode>()
        {
            GeolocationMode.None,
            GeolocationMode.FollowUser,
            GeolocationMode.Compass
        }; }
        #endregion

        #region Events

        public event EventHandler<EntitySelectedEventArg> ItemSelected;
        public event EventHandler<bool> OnUserLocationPermissionChanged;
        
        #endregion

        #region Private Fields
        private IMapListener _listener;

        private MapGeolocationBehavior _geolocationBehavior;
        /// <summary>
        /// Remembers the last requested mode so it can be applied when the geolocation behavior is
        /// added after permission is granted.
        /// </summary>
        private GeolocationMode _geolocationModeToApply = GeolocationMode.FollowUser;

        private readonly IMapService _mapService;
        private readonly IPageDialogService _pageDialogService;
        private readonly INavigationService _navigationService;
        private readonly ICorrelationService _correlationService;
        private readonly IDatumFormattingService _datumFormattingService;
        private readonly IIncidentService _incidentService;
        private readonly IEventAggregator _eventAggregator;
        private PermissionGrantedEvent _permissionGrantedEvent;

        /// <summary>
        /// Set once from the device OS and used to decide whether the geolocation behavior exists
        /// at all.
        /// </summary>
        private readonly bool _isAndroidDevice;

        /// <summary>
        /// Views added by the last surrounding-data search, kept so that ClearCorrelationSearch can
        /// remove exactly those views.
        /// </summary>
        private readonly List<IMapObjectView> _surroundingSearchViews = new();

        /// <summary>
        /// Only one awaited move is tracked at a time. Starting a new one cancels the previous
        /// task, and whoever awaits it gets a cancellation exception.
        /// </summary>
        private TaskCompletionSource<bool> _moveToRegionAnimationFinishedTaskCompletionSource;

        #endregion

        #region Constructor
        public ExtendedMapControlViewModel(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            IMapService mapService, INavigationService navigationService, IPageDialogService pageDialogService,
            ICorrelationService correlationService, IDatumFormattingService datumFormattingService,
            IIncidentService incidentService, IEventAggregator eventAggregator, IGeneralPersistentSettings generalPersistentSettings, IGeolocationService geolocationService,
            IPermissionsService permissionsService, IRoleAdvancedSettingsService roleAdvancedSettingsService, 
            PermissionGrantedEvent permissionGrantedEvent, AppLifeCycleEvent appLifeCycleEvent, IDeviceInfoService deviceInfoService, ILogger<ExtendedMapControlViewModel> logger, IThreadService threadService, ICommandBuilder commandBuilder) 
            : base(workspaceSecurityCenterClient, mapService, generalPersistentSettings, geolocationService, permissionsService, appLifeCycleEvent, deviceInfoService, logger, threadService, commandBuilder)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _mapService = mapService;
            _correlationService = correlationService;
            _datumFormattingService = datumFormattingService;
            _incidentService = incidentService;
            _eventAggregator = eventAggregator;
            _permissionGrantedEvent = permissionGrantedEvent;

            _isAndroidDevice = deviceInfoService.DeviceOS == DeviceOS.Android;
            
            // Reads the cluster thresholds once. Role settings read later do not change them.
            SetAdvancedSettings(roleAdvancedSettingsService);

            OnRegionMovedCommand = commandBuilder.Build(OnMoveToRegionAnimationFinished);
            // Only Android gets the geolocation behavior. Its camera changes are written back into
            // MapCamera, and the behavior is attached later, when permission is granted.
            if (_isAndroidDevice)
            {
                _geolocationBehavior = new MapGeolocationBehavior()
                {
                    MapCameraChangedCommand = commandBuilder.Build<MapCamera>(OnMapCameraChanged)
                };
            }

            RegisterToUpdateShowLocation();

            // Runs without being awaited, so constructor completion does not wait for it. Its
            // failures are only logged.
            CheckTrackingStatusAsync().OnException(exc => { Logger.LogError(exc, "There was an error trying to check the tracking status"); }).FireAndForget();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// After the base records the new id, the map reloads and reports its view on the main
        /// thread, but only when a listener is already attached.
        /// </summary>
        public override void SetMapId(Guid mapId)
        {
            base.SetMapId(mapId);
            OnMapGuidChanged();
        }
        
        /// <summary>
        /// The base collection is updated first. The listener draws the views only when one is
        /// attached.
        /// </summary>
        public override void Add(IEnumerable<IMapObjectView> views)
        {
            base.Add(views);
            _listener?.Add(views);
        }

        public void AddRoute(IList<GeoCoordinate> points)
        {
            _listener?.AddRoute(points);
        }

        /// <summary>
        /// The cleared-location event, with false, is published only while the Android behavior is
        /// attached to Behaviors.
        /// </summary>
        public override void Clear()
        {
            _listener?.Clear();

            if (_geolocationBehavior != null && Behaviors != null && Behaviors.Contains(_geolocationBehavior))
            {
                _eventAggregator.GetEvent<MapUserLocationClearedEvent>().Publish(false);
            }
        }

        /// <summary>
        /// Not awaited. A failed deselection is logged and otherwise ignored.
        /// </summary>
        public void ClearSelection()
        {
            _mapService?.SelectAsync(null).OnException(
              exception =>
              {
                  Logger.LogError(exception, "Unable to clear map selection");
              }).FireAndForget();
        }

        public override void MoveToRegion(IBounds bounds, bool animated) => SetViewArea(bounds, animated);

        /// <summary>
        /// The returned task finishes when OnMoveToRegionAnimationFinished runs, or it is canceled
        /// when another MoveToRegionAsync or SetViewAsync starts first.
        /// </summary>
        public override async Task MoveToRegionAsync(IBounds bounds, bool animated)
        {
            _moveToRegionAnimationFinishedTaskCompletionSource?.TrySetCanceled();
            _moveToRegionAnimationFinishedTaskCompletionSource = new TaskCompletionSource<bool>();
            SetViewArea(bounds, animated);
            await _moveToRegionAnimationFinishedTaskCompletionSource.Task;

        }

        /// <summary>
        /// Uses TrySetResult, so a call with nothing pending, or after a cancellation, does
        /// nothing.
        /// </summary>
        public void OnMoveToRegionAnimationFinished() => _moveToRegionAnimationFinishedTaskCompletionSource?.TrySetResult(true);

        /// <summary>
        /// Clears the map service selection before telling the listener. Each step is skipped when
        /// its target is null.
        /// </summary>
        public sealed override async Task Unselect(IMapObject item)
        {
            if (_mapService != null) await _mapService.SelectAsync(null);
            if (_listener != null) await _listener.Unselect(item);
        }

        public async Task Select(IMapObject item)
        {
            // When the base reports that selection cannot be handled, the call returns without
            // changing anything.
            if (CanHandleMapObjectSelection())
            {
                if (_mapService != null) await _mapService.SelectAsync(item);
                if (_listener != null) await _listener.Select(item);
            }
        }

        public void ExposeItems(List<IMapObject> items)
        {
            _mapService?.ExposeItems(items);
        }

        /// <summary>
        /// Removal goes only to the listener. With no listener attached, nothing happens.
        /// </summary>
        public override void Remove(IEnumerable<IMapObjectView> views)
        {
            _listener?.Remove(views);
        }

        /// <summary>
        /// async void: exceptions here are not observed by the caller, so they are logged here.
        /// </summary>
        public override async void SetSearchPin(SearchPinInfo pin)
        {
            try
            {
            // A pin with a map object becomes real views that are added and selected. A pin
            // without one is drawn by the listener as a plain pin.
            if (pin.MapObject is { } mapObject)
            {
                var views = await _mapService.CreateViews(new List<IMapObject> { mapObject });

                // Covers both a null result and an empty list; in either case nothing is added or
                // selected.
                if (views is { Count: > 0 })
                {
                    Add(views);
                    await Select(mapObject);
                }
            }
            else
            {
                _listener?.SetSearchPin(pin);
            }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unable to set the search pin");
            }
        }

        public override void ClearSearchPin()
        {
            _listener?.ClearSearchPin();
        }

        /// <summary>
        /// Remove runs before Clear because both use the same list. Clearing first would pass an
        /// empty list and leave the old views on the map.
        /// </summary>
        public void ClearCorrelationSearch()
        {
            Remove(_surroundingSearchViews);
            _surroundingSearchViews.Clear();
        }

        public async Task PerformCorrelationSearch(GeoCoordinate location)
        {
            // Earlier results are removed even when the services are missing, so the search always
            // starts from an empty set.
            ClearCorrelationSearch();
            
            if (_correlationService != null && _datumFormattingService != null)
            {
                var results = await _correlationService.QueryAsync(location, null);
            
                if (results != null)
                {
                    var views = new List<IMapObjectView>();
                    var builtViews = _datumFormattingService.BuildMapObjectViews(results);
                    // Only built results that are map object views are kept; anything else is
                    // skipped.
                    foreach (var result in builtViews)
                    {
                        if (result is IMapObjectView view)
                        {
                            views.Add(view);
                        }
                    }
                    // Add is skipped when no result produced a view.
                    if (views.Count > 0)
                    {
                        Add(views);
                        _surroundingSearchViews.AddRange(views);
                    }
                }
            }
        }

        public override bool SupportsGeolocationMode(GeolocationMode geolocationMode)
        {
            return SupportedGeolocationMode.Contains(geolocationMode);
        }

        public override void Zoom(bool zoomingIn) { }

        /// <summary>
        /// The camera center is moved south of the object by half of bottomPaddingRatio times the
        /// view height. For example, with a height of 0.02 and a ratio of 0.5, the center sits
        /// 0.005 below the object, so the object appears a quarter of the height above center. The
        /// last tapped search-result bounds take precedence over the current view area. Nothing
        /// moves when both are null, and the current zoom is kept.
        /// </summary>
        public override void CenterMapObjectView(IMapObject locatable, double bottomPaddingRatio = 0)
        {
            var mapViewBounds = _mapService.LastSearchResultTappedBounds ?? ViewArea;
            
            if(mapViewBounds != null)
            {
                var latitude = locatable.Latitude - mapViewBounds.Height * bottomPaddingRatio / 2;
                SetView(new GeoCoordinate(latitude, locatable.Longitude));
            }
        }

        public override void CenterMapObjectInTopHalf(IMapObject locatable)
        {
            CenterMapObjectView(locatable, 0.5);
        }

        /// <summary>
        /// An attached Android behavior takes the mode directly; otherwise the listener gets it.
        /// The mode is stored in either case, so a behavior added later starts in this mode.
        /// </summary>
        public override void SetGeolocationMode(GeolocationMode geolocationMode)
        {
            if (_geolocationBehavior != null && Behaviors != null && Behaviors.Contains(_geolocationBehavior))
            {
                _geolocationBehavior.GeolocationMode = geolocationMode;
            }
            else
            {
                _listener?.SetGeolocationMode(geolocationMode);
            }

            _geolocationModeToApply = geolocationMode;
        }

        public void ForwardGeolocationMode(GeolocationMode geolocationMode)
        {
            OnGeolocationModeChanged(geolocationMode);
        }

        /// <summary>
        /// Tracking is turned off in the behavior first, and the mode then becomes None. Nothing
        /// happens when the mode is already None.
        /// </summary>
        public void UserInteractionDisableUserTracking()
        {
            if (_geolocationBehavior.GeolocationMode != GeolocationMode.None)
            {               
                _geolocationBehavior.UserInteractionDisableGeolocation();
                GeolocationMode = GeolocationMode.None;
            }
        }

        /// <summary>
        /// Heading and tilt are reset to 0. ApplyEvenIfAnimating lets this camera replace a move
        /// that is still running.
        /// </summary>
        public override void SetView(GeoCoordinate coordinate, int? zoomLevel = null)
        {
            MapCamera = new MapCamera()
            {
                Animated = true,
                Latitude = coordinate.Latitude,
                Longitude = coordinate.Longitude,
                Heading = 0,
                Tilt = 0,
                ZoomRadiusInMeters = zoomLevel.HasValue
                    ? Convert.ToInt32(ZoomLevelToRadiusInMeters(coordinate.Latitude, zoomLevel.Value))
                    // Before the map reports a visible region, a radius of 0 keeps the current zoom.
                    : Convert.ToInt32(VisibleRegion?.Radius.Meters ?? 0),
                ApplyEvenIfAnimating = true
            };
        }

        /// <summary>
        /// Same pending-move handling as MoveToRegionAsync, completed by the same region-moved
        /// callback.
        /// </summary>
        public override async Task SetViewAsync(GeoCoordinate coordinate, int? zoomLevel = null)
        {
            _moveToRegionAnimationFinishedTaskCompletionSource?.TrySetCanceled();
            _moveToRegionAnimationFinishedTaskCompletionSource = new TaskCompletionSource<bool>();
            SetView(coordinate, zoomLevel);
            await _moveToRegionAnimationFinishedTaskCompletionSource.Task;
        }

        public void RaiseMapClick(GeoCoordinate location)
        {
        }

        /// <summary>
        /// async void, so all failures are caught and logged here. Menu order is: create incident,
        /// clear search (only when results are shown), search surroundings, then street view, which
        /// depends only on the map service. When no action applies, no sheet is shown.
        /// </summary>
        public async void RaiseMapLongClick(GeoCoordinate location)
        {
            try
            {
                var actions = new List<string>();
                var supportsCorrelation = _correlationService != null;
                var supportsStreetView = _mapService.SupportsStreetView;
                var clearSearch = ResourcesProvider.GetString("STE_CLEAR_SEARCH", false);
                var correlationSearch = ResourcesProvider.GetString("STE_SEARCH_SURROUNDING_DATA", false);
                var createIncident = ResourcesProvider.GetString("STE_CREATE_INCIDENT", false);
                var showStreetView = ResourcesProvider.GetString("STE_SHOW_STREETVIEW", false);

                if (supportsCorrelation)
                {
                    actions.Add(createIncident);

                    if (_surroundingSearchViews.Any())
                    {
                        actions.Add(clearSearch);
                    }

                    actions.Add(correlationSearch);
                }

                if (supportsStreetView)
                {
                    actions.Add(showStreetView);
                }

                if (actions.Count > 0)
                {
                    // The chosen entry comes back as the localized text, so it is matched against
                    // the same resource strings. A null or empty result means the sheet was
                    // canceled.
                    var result = await _pageDialogService.DisplayActionSheetAsync(
                      ResourcesProvider.GetString("STR_SELECT_AN_ACTION", false), ResourcesProvider.GetString("STR_CANCEL", false), null,
                      actions.ToArray());

                    if (!string.IsNullOrEmpty(result))
                    {
                        if (result == correlationSearch)
                        {
                            // Every action starts without being awaited. Failures in these tasks
                            // do not reach the catch below.
                            PerformCorrelationSearch(location).FireAndForget();
                        }
                        else if (result == clearSearch)
                        {
                            ClearCorrelationSearch();
                        }
                        else if (result == createIncident)
                        {
                            _incidentService.CreateIncident(location).FireAndForget();
                        }
                        else if (result == showStreetView)
                        {
                            _mapService.ShowStreetView(_navigationService, location).FireAndForget();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "An error has occurred with map actions");
            }
        }

        /// <summary>
        /// The map content loads as soon as a listener is attached, so adds or moves made earlier
        /// are not drawn by the listener.
        /// </summary>
        public void SetListener(IMapListener listener)
        {
            _listener = listener;
            OnLoaded();
        }
        #endregion

        #region Private Methods

        private void RegisterToUpdateShowLocation()
        {
            try
            {
                // The filter limits the handler to user location permission results.
                _permissionGrantedEvent.Subscribe(UpdateShowLocation, EventThreadOption.AsynchronousWithError, request => request.Permission == Permission.UserLocation);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to register to update show location");
            }
        }
        
        /// <summary>
        /// When the role defines no value, the setting keeps its default.
        /// </summary>
        private void SetAdvancedSettings(IRoleAdvancedSettingsService roleAdvancedSettingsService)
        {
            if (roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.MinClusterSize.Name, out int minClusterSize))
            {
                MinClusterSize = minClusterSize;
            }

            if (roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.MaxItemsUnderClusterToExplode.Name,
                out int maxItemsUnderClusterToExplode))
            {
                MaxItemsUnderClusterToExplode = maxItemsUnderClusterToExplode;
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Raising view changed from here tells consumers of ViewArea whenever the control
            // reports a new region.
            if (args.PropertyName == nameof(VisibleRegion))
            {
                RaiseViewChanged();
            }
        }

        private void OnMapGuidChanged()
        {
            if (_listener != null)
            {
                // MoveToRegion should be executed on the main thread on iOS. Workspace also sets the map id and could move the map.
                ThreadService.QueueOnMainThread(() =>
                {
                    OnLoaded();
                    RaiseViewChanged();
                });
            }
        }

        /// <summary>
        /// Returns early once the view model is destroyed, because the subscription delivers
        /// asynchronously.
        /// </summary>
        private void UpdateShowLocation(PermissionRequest showLocationRequest)
        {
            if (IsDestroyed) {return;}
            var showLocation = showLocationRequest.IsGranted;
            if (_isAndroidDevice && Behaviors != null)
            {
                // The checks on both branches keep the behavior from being added twice or removed
                // when absent. A newly added behavior takes the remembered mode.
                if (showLocation && !Behaviors.Contains(_geolocationBehavior))
                {
                    Behaviors.Add(_geolocationBehavior);
                    _geolocationBehavior.GeolocationMode = _geolocationModeToApply;
                }
                else if (!showLocation && Behaviors.Contains(_geolocationBehavior))
                {
                    Behaviors.Remove(_geolocationBehavior);
                }
            }

            // Raised on every platform, including those without the Android behavior.
            OnUserLocationPermissionChanged?.Invoke(this, showLocation);
        }

        private void OnMapCameraChanged(MapCamera mapCamera) => MapCamera = mapCamera;

        /// <summary>
        /// Null bounds are ignored. The zoom radius is the bounds' span radius, cut down to whole
        /// meters.
        /// </summary>
        private void SetViewArea(IBounds bounds, bool animated)
        {
            if (bounds == null) return;
            MapCamera = new MapCamera()
            {
                Animated = animated,
                Latitude = bounds.Center.Latitude,
                Longitude = bounds.Center.Longitude,
                ZoomRadiusInMeters = (int)bounds.ToMapSpan().Radius.Meters,
                Heading = 0,
                Tilt = 0,
                ApplyEvenIfAnimating = true
            };
        }

        /// <summary>
        /// Ground meters spanned by one 256-pixel tile at a zoom level, shrunk by latitude: at 0
        /// degrees and zoom 10, 156543.03392 * 256 / 1024 is about 39135.8.
        /// </summary>
        private static double ZoomLevelToRadiusInMeters(double latitude, int zoomLevel)
        {
            // The cosine shrinks the result toward the poles: at 60 degrees and zoom 10 it is
            // about 39135.8 * 0.5, or 19567.9.
            var equatorLength = 156_543.03392 * 256; // in meters.
            return equatorLength * Math.Cos(latitude * Math.PI / 180) / Math.Pow(2, zoomLevel);
        }

        protected override void Destroy(bool destroying)
        {
            base.Destroy(destroying);

            // The listener and the permission subscription are released first. The Android
            // behavior loses its camera command and is taken out of Behaviors before its field is
            // cleared.
            if (destroying)
            {
                _listener = null;
                _permissionGrantedEvent?.Unsubscribe();
                _permissionGrantedEvent = null;
                
                if (_isAndroidDevice && _geolocationBehavior != null)
                {
                    _geolocationBehavior.MapCameraChangedCommand = null;
                    Behaviors?.Remove(_geolocationBehavior);
                }
                _geolocationBehavior = null;
            }
        }
        #endregion
    }
}
