using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Lantedor.Client;
using Lantedor.Media.Gateway.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;
using GeolocationError = Lantedor.Mobile.Geolocation.GeolocationError;
using Timer = System.Timers.Timer;

namespace Lantedor.Mobile.Windows.Controls.Maps;

/// <summary>
/// This class is used for all engine that are natively managing KnownMapObject (none image base engine).
/// All the known change on KnownMapObject will be managed from the engine that inherits from this class.
/// </summary>
public abstract class MapEngineViewModel : ViewModelBase, IMapEngineViewModel
{
    /// <summary>
    /// Static, so the permission prompt is shown at most once per process across every engine
    /// instance; later checks only read the status without prompting.
    /// </summary>
    private static bool _locationPermissionRequested;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly IGeolocationService _geolocationService;
    private readonly IPermissionsService _permissionsService;
    private readonly AppLifeCycleEvent _appLifeCycleEvent;
    private readonly bool _isAndroidDevice;
    private double _mapWidth;
    private double _mapHeight;
    private MapType _mapType;
    /// <summary>
    /// Set to null on destroy, which is why callers use a null-conditional Start.
    /// </summary>
    private Timer _debounceSelectMapObjectTimer;
    
    private const int SelectMapObjectDebounceTimeInMs = 500;
    private int _maxZoom;

    /// <summary>
    /// IWorkspaceSecurityCenterClient field
    /// </summary>
    protected IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient;
    private bool _isGeolocationInPowerSavingMode;
    private GeolocationMode _geolocationMode;
    /// <summary>
    /// Starts at Disabled, meaning no mode is waiting to be restored; the toggle command relies on
    /// that value to pick between restoring and cycling.
    /// </summary>
    private GeolocationMode _geolocationModeBeforeDisabled = GeolocationMode.Disabled;
    private bool _isTrackingModeEnabled;
    private bool _hasLocationPermission;
    private int _currentZoomLevel;

    /// <summary>
    /// Map Width and Height are available for the view. A view can raise this property and the view model can have an access for example to fit the map content into the view.
    /// </summary>
    public double MapWidth
    {
        get => _mapWidth; 
        set => SetProperty(ref _mapWidth, value);
    }
    
    /// <summary>
    /// Map Width and Height are available for the view. A view can raise this property and the view model can have an access for example to fit the map content into the view.
    /// </summary>
    public double MapHeight
    {
        get => _mapHeight; 
        set => SetProperty(ref _mapHeight, value);
    }

    /// <summary>
    /// Each engine has a default map type. The default changes based on the engine. <see cref="MapType"/> 
    /// </summary>
    public MapType MapType
    {
        get => _mapType;
        set => SetProperty(ref _mapType, value);
    }
    
    /// <summary>
    /// The center of the viewArea
    /// </summary>
    public GeoCoordinate Center => ViewArea?.Center ?? GeoCoordinate.Unknown;

    private readonly List<IMapLayer> _layers = new();

    /// <summary>
    /// The list of IMapLayer based on all MapObject displayed by the engine.
    /// </summary>
    public IList<IMapLayer> Layers => new ReadOnlyCollection<IMapLayer>(_layers);
    
    /// <summary>
    /// The current map id of the engine.
    /// </summary>
    public Guid MapId { get; private set; }
    
    /// <summary>
    /// Keyed by the map object's guid, so adding a second view for the same object replaces the
    /// first instead of duplicating it.
    /// </summary>
    private readonly Dictionary<Guid, IMapObjectView> _views = new();
    
    /// <summary>
    /// A list of MapObject Displayed on the engine.
    /// </summary>
    public IList<IMapObject> MapObjects
    {
        get
        {
            var mapObjects = new List<IMapObject>(_views.Count);

            // Views without a map object are skipped, so the returned count can be lower than the
            // number of stored views.
            foreach (var view in _views)
            {
                var mapView = view.Value;

                if (mapView.MapObject != null)
                {
                    mapObjects.Add(mapView.MapObject);
                }
            }
            
            return mapObjects;
        }
    }

    private bool _canSelectMapObjects = true;

    /// <summary>
    /// Max zoom of the map.
    /// </summary>
    public int MaxZoom
    {
        get => _maxZoom;
        // Both zoom flags depend on MaxZoom, so they are raised here to let the zoom commands
        // re-evaluate whether they can run.
        set => SetProperty(ref _maxZoom, value, () =>
        {
            RaisePropertyChanged(nameof(CanZoomIn));
            RaisePropertyChanged(nameof(CanZoomOut));
        });
    }

    /// <summary>
    /// Minimum Zoom of the Map. This parameter has a default value of 1 but can be overriden.
    /// </summary>
    protected virtual int MinZoom => 1;
    
    /// <summary>
    /// IMapService that provides access to the Map Service.
    /// </summary>
    protected IMapService MapService { get; }
    
    /// <summary>
    /// ILogger for the engine.
    /// </summary>
    protected ILogger Logger { get; }
    
    /// <summary>
    /// Service providing access to the thread on which this code is being executed
    /// </summary>
    protected IThreadService ThreadService { get; }
    

    /// <summary>
    /// Whether or not the app lifecycle is sleeping.
    /// </summary>
    public bool IsGeolocationInPowerSavingMode
    {
        get => _isGeolocationInPowerSavingMode;
        private set => SetProperty(ref _isGeolocationInPowerSavingMode, value, OnIsGeolocationInPowerSavingModeChanged);
    }
    
    /// <summary>
    /// The current geo location mode of the engine.
    /// </summary>
    public GeolocationMode GeolocationMode
    {
        get => _geolocationMode;
        set
        {
            // If the geo location is being disabled save the current mode to reload it later
            if (_geolocationMode != GeolocationMode.Disabled && value == GeolocationMode.Disabled)
            {
                GeolocationModeBeforeDisabled = _geolocationMode;
            }
            SetProperty(ref _geolocationMode, value, OnGeolocationChanged);
        }
    }

    /// <summary>
    /// The current geo location mode of the engine right before it was disabled.
    /// </summary>
    public GeolocationMode GeolocationModeBeforeDisabled
    {
        get => _geolocationModeBeforeDisabled;
        set => SetProperty(ref _geolocationModeBeforeDisabled, value);
    }
    
    /// <summary>
    /// Whether or not tracking mode is enabled from the app.
    /// </summary>
    public bool IsTrackingModeEnabled
    {
        get => _isTrackingModeEnabled;
        private set => SetProperty(ref _isTrackingModeEnabled, value);
    }

    /// <summary>
    /// Whether or not the app has a location permission.
    /// </summary>
    public bool HasLocationPermission
    {
        get => _hasLocationPermission;
        set => SetProperty(ref _hasLocationPermission, value);
    }

    /// <summary>
    /// Raised when the engine has completed its first drawing and its initialization.
    /// </summary>
    public event EventHandler Loaded;

    /// <summary>
    /// Raised when the engines's viewArea is changed.
    /// </summary>
    public event EventHandler<IBounds> ViewChanged;
    
    /// <summary>
    /// The current zoom level of the engine. As the map is zooming in and out, the current zoom level change.
    /// </summary>
    public int CurrentZoomLevel
    {
        get => _currentZoomLevel;
        set
        {
            // CanZoomIn and CanZoomOut are derived from this level, for example with MinZoom 1 and
            // MaxZoom 20 a level of 20 disables zoom in and a level of 1 disables zoom out.
            SetProperty(ref _currentZoomLevel, value,
                () =>
                {
                    RaisePropertyChanged(nameof(CanZoomIn));
                    RaisePropertyChanged(nameof(CanZoomOut));
                });
        }
    }
    
    /// <summary>
    /// Whether or not the zoom control allows zooming in.
    /// </summary>
    public bool CanZoomIn => CurrentZoomLevel < MaxZoom;
    
    /// <summary>
    /// Whether or not the zoom control allows zooming out.
    /// </summary>
    public bool CanZoomOut => CurrentZoomLevel > MinZoom;

    /// <summary>
    /// Zoom-in command
    /// </summary>
    public IActionCommand ZoomInCommand { get; }

    /// <summary>
    /// Zoom-out command
    /// </summary>
    public IActionCommand ZoomOutCommand { get; }

    /// <summary>
    /// Whether or not the environment can draw an entity.
    /// Engine that supports native map always support the ellipse map object.
    /// </summary>
    public virtual bool IsEllipseMapObjectSupported => false; // Be default ellipse are not supported.

    /// <summary>
    /// Whether or not the engine can draw a text
    /// Engine that supports native map always support the text map object.
    /// </summary>
    public virtual bool IsTextMapObjectSupported => false; // Be default text are not supported.

    /// <summary>
    /// Constructor, this base constructor takes care of creating all the command available that the view can use.
    /// </summary>
    /// <param name="workspaceSecurityCenterClient">IWorkspaceSecurityCenterClient for this page</param>
    /// <param name="mapService">Map service responsible for interactions with Security Center.</param>
    /// <param name="generalPersistentSettings">Instance of the <see cref="IGeneralPersistentSettings"/> service for saving the geolocation mode</param>
    /// <param name="geolocationService">Service providing access to the current user's location</param>
    /// <param name="permissionsService">Service used to check location permissions</param>
    /// <param name="appLifeCycleEvent">Represents long-running actions used to display and track calls</param>
    /// <param name="deviceInfoService">Service providing access to device information</param>
    /// <param name="logger">Logger</param>
    /// <param name="threadService">Service providing access to the thread on which this code is being executed</param>
    /// <param name="commandBuilder"></param>
    protected MapEngineViewModel(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IMapService mapService, IGeneralPersistentSettings generalPersistentSettings, IGeolocationService geolocationService, IPermissionsService permissionsService, AppLifeCycleEvent appLifeCycleEvent, IDeviceInfoService deviceInfoService, ILogger logger, IThreadService threadService, ICommandBuilder commandBuilder)
        : base(commandBuilder)
    {
        Logger = logger;
        ThreadService = threadService;
        WorkspaceSecurityCenterClient = workspaceSecurityCenterClient;
        MapService = mapService;
        _generalPersistentSettings = generalPersistentSettings;
        _geolocationService = geolocationService;
        _permissionsService = permissionsService;
        _appLifeCycleEvent = appLifeCycleEvent;
        // Captured once here; on Android the permission check also runs on forward navigation.
        _isAndroidDevice = deviceInfoService.DeviceOS == DeviceOS.Android;

        // The timer is not auto-reset by this code, so after CanHandleMapObjectSelection starts
        // it, a tap is accepted again 500 ms later.
        _debounceSelectMapObjectTimer = new Timer(SelectMapObjectDebounceTimeInMs);
        _debounceSelectMapObjectTimer.Elapsed += OnTapTimerElapsed;
        ZoomInCommand = commandBuilder
            .ThatObservesProperty(() => CanZoomIn)
            .Build(ExecuteZoomInCommand, () => CanZoomIn);

        ZoomOutCommand = commandBuilder
            .ThatObservesProperty(() => CanZoomOut)
            .Build(ExecuteZoomOutCommand, () => CanZoomOut);
    }
    #region Implementation of IMap
    
    /// <summary>
    /// A list of MapObjectView available on the map.
    /// </summary>
    public IEnumerable<IMapObjectView> Views => _views.Values;
    #endregion

    #region Implementation of IMapControl

    /// <summary>
    /// The implementation of this method. It adds a map object to the list of MapObjects displayed on the map.
    /// </summary>
    /// <param name="view"></param>
    public void Add(IMapObjectView view)
    {
        Add(new List<IMapObjectView>{ view });
    }

    /// <summary>
    /// The implementation of this method. It adds a list of map object to the list of MapObjects displayed on the map.
    /// </summary>
    /// <param name="views"></param>
    public virtual void Add(IEnumerable<IMapObjectView> views)
    {
        if (views is null)
            return;
        
        foreach (var view in views)
        {
            // Views whose map object or guid is missing are silently ignored.
            if (view.MapObject?.GuidValue is { } id)
            {
                _views[id] = view;
            }
        }
    }
    
    /// <summary>
    /// This method allows for adding polylines to the map that represent directions between
    /// locations.
    /// </summary>
    /// <param name="directions">The directions for the polylines being displayed.</param>
    public virtual void AddDirections(Directions directions)
    {
    }

    /// <summary>
    /// The main implementation of this method is to center the map to a specific location and bottom ratio.
    /// Optional bottomPaddingRatio parameter allows to shift the map so that the object becomes visible if hidden behind the selection menu.
    /// </summary>
    /// <param name="locatable">Object to be made visible on the map.</param>
    /// <param name="bottomPaddingRatio">map height ratio to be used as an extra padding at the bottom of map</param>
    public abstract void CenterMapObjectView(IMapObject locatable, double bottomPaddingRatio = 0.0);
    
    /// <summary>
    /// This method is used to center the map and keep the entity selected a little bit higher than the center of the map.
    /// </summary>
    /// <param name="locatable">Object to center the map on</param>
    public abstract void CenterMapObjectInTopHalf(IMapObject locatable);
    
    /// <summary>
    /// The implementation of the Clear method.
    /// It clears all the entities on the map. This procedure removes any overlay attached to the map.
    /// </summary>
    public abstract void Clear();
    
    /// <summary>
    /// Gets the <see cref="IMapObjectView"/> for a specified <see cref="IMapObject"/>, if one exists.
    /// </summary>
    /// <param name="mapObject">The <see cref="IMapObject" /> view to get.</param>
    /// <returns>The <see cref="IMapObjectView" /> or null if one doesn't exist.</returns>
    public IMapObjectView GetView(IMapObject mapObject)
    {
        // Throws if mapObject is null because GuidValue is read before the lookup.
        _views.TryGetValue(mapObject.GuidValue, out var view);
        return view;
    }
    
    /// <summary>
    /// The implementation of this method is a simple addition of the layers in the list of existing layers.
    /// </summary>
    /// <param name="layers"></param>
    public virtual void InsertLayers(IEnumerable<IMapLayer> layers)
    {
        if (layers is null)
            return;

        _layers.AddRange(layers);
    }
    
    /// <summary>
    /// The implementation of this method. It removes a list of MapObjectView from the map.
    /// </summary>
    /// <param name="views"></param>
    public abstract void Remove(IEnumerable<IMapObjectView> views);
    
    /// <summary>
    /// The implementation of this method. It removes a MapObjectView from the map.
    /// </summary>
    public void Remove(IMapObjectView view)
    {
        Remove(new List<IMapObjectView> { view });
    }

    /// <summary>
    /// The implementation of this procedure. This procedure is used to setup the search pin on the image engine.
    /// </summary>
    /// <param name="pin">Information to be set on the pin.</param>
    public abstract void SetSearchPin(SearchPinInfo pin);
    
    /// <summary>
    /// The implementation of this procedure. This procedure is used to remove the search pin on the image engine.
    /// </summary>
    public abstract void ClearSearchPin();
    
    /// <summary>
    /// Method called when the map id is being changed on the engine. 
    /// </summary>
    /// <param name="mapId">The new map id.</param>
    public virtual void SetMapId(Guid mapId)
    {
        MapId = mapId;
    }

    /// <summary>
    /// This procedure is used to execute the toggle tracking command. This allows to center the map on the current location.
    /// </summary>
    public void ExecuteToggleTrackingCommand()
    {
        // Any selection is cleared first so following the user's location is not fighting a
        // centered selected item.
        MapService.SelectAsync(null).OnException(exc => Logger.LogError(exc, "Error trying to unselect entity when toggling tracking mode")).FireAndForget();
        if (_geolocationModeBeforeDisabled != GeolocationMode.Disabled)
        {
            // The backing field is written directly to skip the setter, which would record a new
            // before-disabled mode and call OnGeolocationChanged a second time; the notification
            // and update are raised once below.
            _geolocationMode = SupportsGeolocationMode(_geolocationModeBeforeDisabled) ? _geolocationModeBeforeDisabled : GeolocationMode.Disabled;
            GeolocationModeBeforeDisabled = GeolocationMode.Disabled;
        }
        else
        {
            // Ordering for tracking modes is as follows:
            // Disabled -> Location -> Heading -> Disabled
            // Not all maps supports Heading: e.g., Image map doesn't support this mode.
            switch (GeolocationMode)
            {
                case GeolocationMode.Disabled:
                    // When Location is unsupported the mode stays Disabled, so the toggle does
                    // nothing on such an engine.
                    if (SupportsGeolocationMode(GeolocationMode.Location))
                    {
                        _geolocationMode = GeolocationMode.Location;
                    }
                    break;
                case GeolocationMode.Location:
                    _geolocationMode = SupportsGeolocationMode(GeolocationMode.Heading) ? GeolocationMode.Heading : GeolocationMode.Disabled;
                    break;
                case GeolocationMode.Heading:
                    _geolocationMode = GeolocationMode.Disabled;
                    break;
            }
        }

        // Persisting before notifying means any handler reading the settings already sees the new
        // mode.
        _generalPersistentSettings.MapGeolocationMode = GeolocationMode;
        RaisePropertyChanged(nameof(GeolocationMode));
        OnGeolocationChanged();
    }
    
    /// <summary>
    /// Resets the map to its default location mode if:
    /// - The settings indicate that the map should be restored to that tracking mode;
    /// - Nothing on the map is currently selected;
    /// - It is not in preview mode.
    /// </summary>
    /// <param name="hasSelectedItem">Determines if there is an entity currently selected on the map</param>
    /// <param name="previewMode">Determines if the map is in preview mode</param>
    public void RestoreGeolocationMode(bool hasSelectedItem, bool previewMode)
    {
        // Without permission, with a selection, or in preview the mode is forced to Disabled
        // regardless of what was saved.
        var mapGeolocationMode = (HasLocationPermission && !hasSelectedItem && !previewMode) ? _generalPersistentSettings.MapGeolocationMode : GeolocationMode.Disabled;
        AdjustGeolocationModeWithSupportedModes(mapGeolocationMode);

        // Called explicitly so the engine is updated even when the property value did not change
        // and no change callback fires.
        SetGeolocationMode();
        if (GeolocationMode != GeolocationMode.Disabled)
        {
            // Clears the remembered mode so the next toggle cycles from the current mode instead
            // of restoring an older one.
            GeolocationModeBeforeDisabled = GeolocationMode.Disabled;
        }
    }

    /// <summary>
    /// This method is used to show a certain part of the map and disable the automatic positioning. 
    /// </summary>
    /// <param name="viewArea">The viewArea to show.</param>
    /// <param name="animated">Whether or not to animate the transition.</param>
    public void ShowViewArea(IBounds viewArea, bool animated)
    {
        if (viewArea is null)
        {
            return;
        }
        
        // Disabling tracking first keeps the location follow from moving the map away from the
        // requested area; it is also persisted so the next restore will not resume tracking.
        _generalPersistentSettings.MapGeolocationMode = GeolocationMode = GeolocationMode.Disabled;
        MoveToRegion(viewArea, animated);
    }

    /// <summary>
    /// This methods is used to check if the tracking location is active.
    /// </summary>
    public async Task CheckTrackingStatusAsync()
    {
        try
        {
            var permission = _permissionsService
                .GetPermission(Permission.LocationWhenInUse)
                .WithRationale(ResourcesProvider.GetString("STE_MESSAGE_INFO_MAP_LOCATION_PERMISSION_RATIONALE"), RationaleTiming.WhenRequired);

            PermissionStatus permissionStatus;
            // Only the first call in the process prompts; later calls just read the current
            // status.
            if (_locationPermissionRequested)
            {
                permissionStatus = await permission.CheckStatusAsync();
            }
            else
            {
                _locationPermissionRequested = true;
                permissionStatus = await permission.RequestAsync();
            }
            
            // Permission alone is not enough; the device location service must also be enabled.
            HasLocationPermission = permissionStatus == PermissionStatus.Granted && _geolocationService.IsEnabled;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error while checking tracking status on map");
        }
    }

    /// <summary>
    /// Method used to check if the view can handle the map object selection.
    /// </summary>
    /// <returns></returns>
    protected bool CanHandleMapObjectSelection()
    {
        // Returns true only for the first tap in each 500 ms window and then blocks further taps
        // until the timer elapses, which filters repeated taps on the same item.
        var currentValue = _canSelectMapObjects;
        if (_canSelectMapObjects)
        {
            _canSelectMapObjects = false;
            _debounceSelectMapObjectTimer?.Start();
        }
        
        return currentValue;
    }
    
    /// <summary>
    /// Procedure called when engine has loaded.
    /// </summary>
    protected void OnLoaded()
    {
        Loaded?.Invoke(this, EventArgs.Empty);
    }
    
    /// <summary>
    /// Procedure to invoke to inform engine that the view area is changed.
    /// </summary>
    protected void RaiseViewChanged()
    {
        ViewChanged?.Invoke(this, ViewArea);
    }
    
    /// <summary>
    /// Falls back from Heading to Location when Heading is unsupported, and to Disabled for
    /// anything else the engine cannot do.
    /// </summary>
    private void AdjustGeolocationModeWithSupportedModes(GeolocationMode geolocationMode)
    {
        if (SupportsGeolocationMode(geolocationMode))
        {
            GeolocationMode = geolocationMode;
        }
        else if (geolocationMode == GeolocationMode.Heading)
        {
            GeolocationMode = SupportsGeolocationMode(GeolocationMode.Location) ? GeolocationMode.Location : GeolocationMode.Disabled;
        }
        else GeolocationMode = GeolocationMode.Disabled;
    }

    /// <summary>
    /// Procedure called when a new map object get selected. This procedure will notify the map service.
    /// </summary>
    /// <param name="mapObject"></param>
    protected virtual void Select(IMapObject mapObject)
    {
        MapService?.SelectAsync(mapObject)
            .OnException(exception => { Logger.LogError(exception, "Unable to select map object"); })
            .FireAndForget();
    }
    
    /// <summary>
    /// This method is called to set the actual geolocation mode.
    /// </summary>
    private void SetGeolocationMode()
    {
        // While sleeping or off the page the engine is driven with Disabled, but the public
        // GeolocationMode keeps its value so it resumes on wake.
        GeolocationMode geoLocationModeToSet = IsGeolocationInPowerSavingMode ? GeolocationMode.Disabled : GeolocationMode;
        ThreadService.InvokeOnMainThread(() =>
        {
            // Prevent sleep timer if the location modes are enabled.
            DeviceDisplay.KeepScreenOn = geoLocationModeToSet != GeolocationMode.Disabled;
        });
        
        SetGeolocationMode(geoLocationModeToSet);
        IsTrackingModeEnabled = geoLocationModeToSet != GeolocationMode.Disabled;
    }

    private void OnGeolocationChanged()
    {
        SetGeolocationMode();
    }

    private void OnIsGeolocationInPowerSavingModeChanged()
    {
        SetGeolocationMode();
    }

    private void ExecuteZoomInCommand()
    {
        Zoom(true);
    }

    private void ExecuteZoomOutCommand()
    {
        Zoom(false);
    }

    private void OnTapTimerElapsed(object sender, ElapsedEventArgs e)
    {
        _canSelectMapObjects = true;
    }
    
    /// <summary>
    /// Procedure called when the geolocation mode has changed.
    /// </summary>
    protected void OnGeolocationModeChanged(GeolocationMode geolocationMode)
    {
        GeolocationMode = geolocationMode;
        // In power saving the effective mode is Disabled, so the user's saved choice is not
        // overwritten then.
        if (!_isGeolocationInPowerSavingMode) _generalPersistentSettings.MapGeolocationMode = _geolocationMode;
    }
    
    private void OnAppLifeCycleEvent(AppLifeCycleStep appLifeCycleStep)
    {
        switch (appLifeCycleStep)
        {
            case AppLifeCycleStep.Resume:
                OnResume();
                break;
            case AppLifeCycleStep.Sleep:
                OnSleep();
                break;
        }
    }

    private void OnSleep()
    {
        IsGeolocationInPowerSavingMode = true;
    }
    
    private void OnResume()
    {
        // Permission may have changed while the app was in the background, so it is checked again
        // on resume.
        CheckTrackingStatusAsync().OnException(exc => Logger.LogError(exc, "There was an error trying to check the tracking status after OnAppearing")).FireAndForget();
        
        IsGeolocationInPowerSavingMode = false;
    }
    
    private void OnGeolocationEnabledChanged(object sender, bool locationEnabled)
    {
        // The event can arrive on a background thread while the property changes update bound UI.
        ThreadService.InvokeOnMainThread(() =>
        {
            if (!locationEnabled)
            {
                GeolocationMode = GeolocationMode.Disabled;
                HasLocationPermission = false;
            }
            else if (!HasLocationPermission)
            {
                CheckTrackingStatusAsync().OnException(exc => Logger.LogError(exc, "There was an error trying to check the tracking status on when the device's global location setting was enabled"))
                    .FireAndForget();
            }
        });
    }

    #endregion

    #region Implementation of ViewModelBase

    /// <summary>
    /// Override from the ViewModelBase to handle the navigation to engine page.
    /// This method will handle locations permissions.
    /// </summary>
    /// <param name="parameters"></param>
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        // Every subscription here must be matched in OnNavigatedFrom, otherwise handlers keep this
        // view model alive and react after leaving the page.
        _appLifeCycleEvent.Subscribe(OnAppLifeCycleEvent);
        
        _geolocationService.GeolocationEnabledChanged += OnGeolocationEnabledChanged;
        _geolocationService.PositionError += OnGeolocationPositionError;

        // Leaving the page sets power saving mode, so returning must clear it to restart tracking.
        IsGeolocationInPowerSavingMode = false;

        if (_isAndroidDevice && !parameters.IsNavigatingBack)
        {
            CheckTrackingStatusAsync().OnException(exc => Logger.LogError(exc, "There was an error trying to check the tracking status after OnNavigatedTo")).FireAndForget();
        }
    }

    /// <summary>
    /// Override from the ViewModelBase to handle the navigation from the engine page.
    /// This method stops listening to the app life cycle and geolocation events.
    /// </summary>
    public override async Task OnNavigatedFrom()
    {

        await base.OnNavigatedFrom();
        _appLifeCycleEvent.Unsubscribe();
        // Setting power saving drives the engine with Disabled and turns off KeepScreenOn while
        // the page is not shown.
        IsGeolocationInPowerSavingMode = true;
        
        _geolocationService.GeolocationEnabledChanged -= OnGeolocationEnabledChanged;
        _geolocationService.PositionError -= OnGeolocationPositionError;
    }
    
    private void OnGeolocationPositionError(object sender, GeolocationError e)
    {
        Logger.LogDebug("Error getting GeolocationPosition with : {geoLocationError}", e);
    }

    #endregion

    #region Destroy

    /// <summary>
    /// Override from ViewModelBase. This procedure wait until the view model is destroyed to destroy the object and remove the event when the navigation order is managed.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            if (_debounceSelectMapObjectTimer != null)
            {
                // The handler is detached before disposal so a pending elapse cannot touch this
                // instance afterwards.
                _debounceSelectMapObjectTimer.Stop();
                _debounceSelectMapObjectTimer.Elapsed -= OnTapTimerElapsed; 
                _debounceSelectMapObjectTimer.Dispose();
                _debounceSelectMapObjectTimer = null;
            }
        }
       
        // Subscribers are dropped in both destroy paths so they cannot keep this view model alive.
        ViewChanged = null;
        Loaded = null;
        base.Destroy(destroying);
    }
    #endregion
    
    #region Abstract/Virtual Implementation

    /// <summary>
    /// This method sets the view of the engine on a coordinate, with an optional zoom level.
    /// </summary>
    /// <param name="coordinate"></param>
    /// <param name="zoomLevel"></param>
    public abstract void SetView(GeoCoordinate coordinate, int? zoomLevel = null);
    
    /// <summary>
    /// This method asynchronously sets the view of the engine on a coordinate, with an optional zoom level.
    /// </summary>
    /// <param name="coordinate"></param>
    /// <param name="zoomLevel"></param>
    /// <returns></returns>
    public abstract Task SetViewAsync(GeoCoordinate coordinate, int? zoomLevel = null);
    
    /// <summary>
    /// This method is a simple implementation of the MoveToRegion abstract method. this is the base for all the other.
    /// </summary>
    /// <param name="viewArea">The area to move to. This cannot be null.</param>
    public abstract void MoveToRegion(IBounds viewArea, bool animated);
    
    /// <summary>
    /// This method is a simple implementation of the MoveToRegion Async abstract method. this is the base for all the other.
    /// </summary>
    /// <param name="viewArea">The area to move to. This cannot be null.</param>
    public abstract Task MoveToRegionAsync(IBounds viewArea, bool animated);

    /// <summary>
    /// The view Area of the engine
    /// </summary>
    public abstract IBounds ViewArea { get; set; }
    
    /// <summary>
    /// The supported map types of the engine.
    /// </summary>
    public abstract IEnumerable<MapType> SupportedMapTypes { get; }
    
    /// <summary>
    /// Procedure called when the geolocation change. 
    /// </summary>
    /// <param name="geolocationMode"></param>
    public abstract void SetGeolocationMode(GeolocationMode geolocationMode);

    /// <summary>
    /// The geolocation mode can be not supported on some engine. the engine will not force the geolocation mode. 
    /// </summary>
    /// <param name="geolocationMode"></param>
    /// <returns></returns>
    public abstract bool SupportsGeolocationMode(GeolocationMode geolocationMode);

    /// <summary>
    /// This method is used on the engine zoom-in and zoom-out.
    /// </summary>
    public abstract void Zoom(bool zoomingIn);

    /// <summary>
    /// This method will unselect the map object of the engine.
    /// </summary>
    /// <param name="view"></param>
    public abstract Task Unselect(IMapObject view);
    #endregion
}
