/*
 * Runs the map page. It loads a map entity, picks a map engine for the map's provider, queries map
 * objects for the visible area and keeps the engine's views in step with those objects, and opens
 * a drawer for the selected object. Objects from queries and provider invalidations pass through
 * the type and range filters into MapObjects and _mapObjectsDictionary, which are changed together
 * under a lock on MapObjects. The CollectionChanged handler queues inserts and removals, and a
 * debouncer turns them into engine views held in _views; entity state payloads are merged per
 * identifier and applied to views after their own debounce. Navigation parameters set the preview,
 * location picker and view-observation modes, and _isLoaded, guarded by _isLoadedSemaphore, makes
 * the map initialise once per connection. A cancellation token source, replaced whenever the
 * engine changes or a refresh asks for it, lets stale queries be dropped.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Reactive.Linq;
using Lantedor.Client;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Maps.Data;
using Lantedor.Mobile.Maps.Interfaces;
using Lantedor.Mobile.Maps.PersistentSettings;
using Lantedor.Mobile.Maps.Utilities;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.UI.ExternalModuleActions;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using static Lantedor.Workspace.AdvancedSettingDefinitions;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Events;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Maps;
using Microsoft.Extensions.Logging;
using MapContext = Lantedor.Workspace.ExternalActions.ExternalActionContexts.MapContext;

namespace Lantedor.Mobile.Maps.Pages.ViewModels
{
    /// <summary>
    ///     Defines the view model for <see cref="MapPage"/>.
    /// </summary>
    [PrivilegeUsage("{17574dde-92d5-430b-b4ab-24b50b48d063}", "ED662EA4-57E3-4DF5-BBB2-6E9FC5FBBF93")]
    public sealed class MapPageViewModel : PageViewModelBase, IMapPageViewModel
    {
        #region Constants

        /// <summary>
        /// A factor to be applied on the map view to get a wider query range
        /// </summary>
        private const double ViewAreaBufferRatioToRenderMapObjects = 2.0d;

        #endregion

        #region Fields

        /// <summary>
        /// Used to avoid spamming the query while changing entity states
        /// </summary>
        private readonly Debouncer _entityStatesDebouncer;

        /// <summary>
        /// Contains all the changed entities while debouncing requests.
        /// </summary>
        /// <remarks>it can contain partial entities so you should not consider the content of <see cref="StateUiPayload.Data"/></remarks>
        private readonly Dictionary<Guid, StateUiPayload> _deferredEntitiesStateChange = new Dictionary<Guid, StateUiPayload>();

        /// <summary>
        /// Guards _deferredEntitiesStateChange, which OnEntityStateUIUpdateReceived fills from the
        /// event aggregator's thread and OnDebounceEntityStatesChanged drains from the debouncer's
        /// callback.
        /// </summary>
        private readonly object _entitiesStateLock = new object();
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

        /// <summary>
        /// Written only after the drawer reports that it showed this object.
        /// OnSelectedEntityChanged compares against it so that selecting the same object again
        /// while the drawer is open does not reopen the drawer.
        /// </summary>
        private IMapObject _lastSelectedLocatable;
        private IMapService _mapService;
        private IMapPresetsService _mapPresetsService;
        private IEventAggregator _eventAggregator;
        private IToastMessageService _toastMessageService;
        private ICameraPresenterService _cameraPresenterService;
        private IGeolocationService _geolocationService;
        private IMapsPersistentSettings _mapsPersistentSettings;
        private IRoleConnectionStateService _roleConnectionStateService;
        private IExternalModuleActionService<MapContext> _externalModuleActionService;
        private IMapTypeSelector _mapSelectorService;

        /// <summary>
        /// Keeps a second UpdateMapViewAsync from starting a query while one is running; the later
        /// call reuses the last _allMapObjects instead. A cancelled query leaves it true, and only
        /// CreateNewQueryMapObjectCancellationToken sets it back to false.
        /// </summary>
        private bool _isQuerying = false;
        /// <summary>
        /// Either the area passed to SetInitialViewAsync or DefaultViewArea. The engine moves here
        /// when it finishes loading, and UpdateMapContext moves here when no view area is known
        /// yet.
        /// </summary>
        private IBounds _initialViewArea;
        private readonly ILogger _logger;
        private StateUiUpdateEvent _stateUiUpdateEvent;
        /// <summary>
        /// Set only when the page is opened with MapParametersWithResult. GoBack then completes it
        /// with null instead of navigating, and ChooseCoordinateCommand completes it with a
        /// MapResults.
        /// </summary>
        private System.Threading.Tasks.TaskCompletionSource<MapResults> _taskCompletion;
        /// <summary>
        /// Fed by OnMapObjectsCollectionChanged so that bursts of MapObjects changes become a
        /// single OnDebounceCreateViewsAsync pass.
        /// </summary>
        private readonly Debouncer _debounceCreateViews;
        private readonly bool _isAndroidOS;
        private readonly IWorkspace _workspace;
        private readonly IThreadService _threadService;
        /// <summary>
        /// One-slot gate that makes the read-then-write of _isLoaded atomic across OnNavigatedTo,
        /// OnConnectedAsync, OnDisconnectedAsync and RedirectToMapAsync, so the map is not
        /// initialised twice at once.
        /// </summary>
        private readonly SemaphoreSlim _isLoadedSemaphore = new(1, 1);
        private bool _hasPresets;
        private IDrawerViewModel _drawer;
        private string _errorMessage;
        private bool _hasMap;
        private bool _hasSelectedItem;
        private bool _isMapLoaded;
        private bool _isRefreshing;
        private bool _isCreatingViews;
        private bool _locationPickerMode;
        private IMapEngineViewModel _mapEngine;
        private IMapEngineImplementation _mapEngineImplementation;
        /// <summary>
        /// SetInitialViewAsync writes this field directly, which skips the MapId setter and so does
        /// not start another RedirectToMapAsync.
        /// </summary>
        private Guid _mapId;
        private int _maxZoom;
        private bool _isGeoLocalisedMap;
        private bool _previewMode;
        private bool _allowChangingMaps = true;
        private bool _isLeafletMap;
        private bool _hasSupportForSatelliteMap = false;
        private bool _initialQueryDone;
        private bool _isObservingViewChanges;
        private ISet<IExternalModuleActionItem> _externalModuleActions = new HashSet<IExternalModuleActionItem>();

        /// <summary>
        /// When non-empty, AddMapObjects keeps only objects whose Link equals it, the query context
        /// carries it, and hiding the drawer zooms back to it.
        /// </summary>
        private Guid _previewEntity;
        /// <summary>
        /// Taken from MapParameters and passed into every query context to limit which provider
        /// types answer.
        /// </summary>
        private ISet<Type> _mapObjectsProviderTypeFilter;
        private bool _hasZoomedOnPreviewEntity;
        /// <summary>
        /// Set by SelectionTargetRequested. After each refresh, SelectTargetedEntity selects the
        /// MapObjects entry with this GuidValue and then resets the field to Guid.Empty.
        /// </summary>
        private Guid _targetedId;
        /// <summary>
        /// Null means no engine subscription is active, and UpdateMapViewAsync then does nothing.
        /// Each replacement cancels the previous source, so queries still awaiting it exit quietly.
        /// </summary>
        private CancellationTokenSource _queryMapObjectCancellationTokenSource;

        /// <summary>
        /// Mirror of MapObjects keyed by GuidValue, used to skip duplicates and to find the stored
        /// instance on removal. Both collections change only together under lock(MapObjects).
        /// </summary>
        private readonly Dictionary<Guid, IMapObject> _mapObjectsDictionary = new Dictionary<Guid, IMapObject>();
        /// <summary>
        /// Engine views keyed by the GuidValue of their map object, so each object has at most one
        /// view. Additions happen on the main thread in CreateViewsAsync.
        /// </summary>
        private readonly Dictionary<Guid, IMapObjectView> _views = new Dictionary<Guid, IMapObjectView>();
        /// <summary>
        /// Async lock for _deferredInsert and _deferredRemove, shared by the collection-changed
        /// handler and the debounced view pass.
        /// </summary>
        private readonly SemaphoreSlim _deferredLock = new(1, 1);
        private readonly List<IMapObject> _deferredInsert = new List<IMapObject>();
        private readonly List<IMapObject> _deferredRemove = new List<IMapObject>();
        /// <summary>
        /// Width limit in km for queryable views on geolocalised maps. CanQueryBounds applies it
        /// only when it differs from the setting's default value.
        /// </summary>
        private int _viewEntityDistanceInKm = ViewEntityDistanceInKm.DefaultValue;
        /// <summary>
        /// Upper bound handed to FilterMapObjectsInBounds. SetupViewFromConfig caps the configured
        /// value at 5000.
        /// </summary>
        private int _viewEntityMaxCount = ViewEntityMaxCount.DefaultValue;
        private readonly EntityFilterData _entityFilter = new EntityFilterData();
        /// <summary>
        /// Result of the last completed query. It is reused when a query is already running, and it
        /// supplies the preview entity for zooming.
        /// </summary>
        private List<IMapObject> _allMapObjects = new List<IMapObject>();

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MapPageViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="workspace">The workspace instance</param>
        /// <param name="scClient">The Security Center client.</param>
        /// <param name="mapService">The map service</param>
        /// <param name="eventAggregator">The event aggregator</param>
        /// <param name="toastMessageService">The <see cref="IToastMessageService"/></param>
        /// <param name="cameraPresenterService">The <see cref="ICameraPresenterService"/></param>
        /// <param name="geolocationService">The <see cref="IGeolocationService"/></param>
        /// <param name="externalModuleActionService">The <see cref="IExternalModuleActionService{TContext}"/></param>
        /// <param name="mapPresetsService">The <see cref="IMapPresetsService"/></param>
        /// <param name="mapsPersistentSettings">The <see cref="IMapsPersistentSettings"/></param>
        /// <param name="deviceInfoService">The <see cref="IDeviceInfoService" /></param>
        /// <param name="roleConnectionStateService">the <see cref="IRoleConnectionStateService" /> instance</param>
        /// <param name="mapSelectorService">The <see cref="IMapTypeSelector"/> implementation</param>
        /// <param name="roleAdvancedSettingsService">The role advanced settings</param>
        /// <param name="threadService">The <see cref="IThreadService" /></param>
        /// <param name="logger">The <see cref="ILogger" /></param>
        /// <param name="commandBuilder">The <see cref="ICommandBuilder" /></param>
        public MapPageViewModel(INavigationService navigationService, IWorkspace workspace, IWorkspaceSecurityCenterClient scClient, IMapService mapService, IEventAggregator eventAggregator, IToastMessageService toastMessageService, ICameraPresenterService cameraPresenterService, IGeolocationService geolocationService, IExternalModuleActionService<MapContext> externalModuleActionService, IMapPresetsService mapPresetsService, IMapsPersistentSettings mapsPersistentSettings, IDeviceInfoService deviceInfoService, IRoleConnectionStateService roleConnectionStateService, IMapTypeSelector mapSelectorService, IRoleAdvancedSettingsService roleAdvancedSettingsService, IThreadService threadService, ILogger<MapPageViewModel> logger, ICommandBuilder commandBuilder)
            : base(navigationService, commandBuilder)
        {
            _mapService = mapService;
            _mapPresetsService = mapPresetsService;
            _eventAggregator = eventAggregator;
            _toastMessageService = toastMessageService;
            _workspaceSecurityCenterClient = scClient;
            _cameraPresenterService = cameraPresenterService;
            _geolocationService = geolocationService;
            _mapsPersistentSettings = mapsPersistentSettings;
            _externalModuleActionService = externalModuleActionService;
            _workspace = workspace;
            _roleConnectionStateService = roleConnectionStateService;
            _mapSelectorService = mapSelectorService;
            _threadService = threadService;
            _logger = logger;
            // Android restores the geolocation mode as soon as the engine or page is ready; other
            // platforms wait for the engine's Loaded event.
            _isAndroidOS = deviceInfoService.DeviceOS == DeviceOS.Android;

            // Map service, state-update, MapObjects and component subscriptions are made before
            // any command or map exists, so no event raised during loading is missed.
            SubscribeMapService();
            SubscribeEvents();
            SubscribeMapObjects();
            SubscribeMapObjectProviderRegistered();
            _externalModuleActionService.ExternalModuleActionsInitOrAdded += ExternalModuleActionServiceOnModuleActionAdded;

            Title = ResourcesProvider.GetString("STR_MAPS");

            // Both commands observe IsMapLoaded and stay disabled until OnMapEngineLoaded has set
            // it.
            SearchCommand = CreateCommand(commandBuilder.ThatObservesProperty(() => IsMapLoaded), () => OnCommandSearchExecuteAsync(), () => IsMapLoaded);
            MapOptionCommand = CreateCommand(commandBuilder.ThatObservesProperty(() => IsMapLoaded), () => OnCommandMapFilterExecuteAsync(), () => IsMapLoaded);
            GoBackCommand = commandBuilder.Build(() => OnCommandGoBackExecuteAsync());

            ShowDefaultViewAreaCommand = commandBuilder.Build(() => ExecuteShowDefaultViewAreaCommand(true));
            ShowPresetsCommand = commandBuilder.Build(() => ExecuteShowPresetsCommand(true));
            ToggleTrackingCommand = commandBuilder.Build(() =>
            {
                _mapEngine?.ExecuteToggleTrackingCommand();
            });
            // Choosing another map is allowed only while the Security Center client is logged on.
            SelectMapCommand = CreateCommand(ExecuteSelectMapCommandAsync, () => _workspaceSecurityCenterClient.IsLoggedOn);
            ToggleMapTypeChangeCommand = commandBuilder.Build(ExecuteMapTypeChangeCommand);
            ChooseCoordinateCommand = commandBuilder.Build(ExecuteChooseCoordinateCommandAsync);
            
            // Hooks Invalidated on providers registered now; providers added later are hooked in
            // OnComponentCollectionChanged.
            HookMapObjectProviders();
            // The debouncer calls a synchronous delegate, so the async view pass is started
            // fire-and-forget and any exception is only logged.
            _debounceCreateViews = new Debouncer(true, () => OnDebounceCreateViewsAsync()
                .OnException(ex => _logger.LogError(ex, "Exception while CreatingViews in map"))
                .FireAndForget(), 250, 1000);

            // Entity state payloads are merged in _deferredEntitiesStateChange and applied in
            // batches by this debouncer.
            _entityStatesDebouncer = new Debouncer(true, OnDebounceEntityStatesChanged, 250, 1000);
            // Distance and count limits are read before the first query can use them.
            SetupViewFromConfig(roleAdvancedSettingsService);

            // The filter is built from the provider-supported types and the persisted selection,
            // then pushed to every provider so they produce only allowed types.
            InitializeEntityFilter();
            UpdateAllowedMapObjectToProviders();
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// Contains all of the map's default view area bounds
        /// </summary>
        public IBounds DefaultViewArea { get; private set; }
        
        /// <summary>
        /// True if map is in satellite map type mode
        /// </summary>
        public bool IsSatelliteMap => _mapEngine?.MapType == MapType.Satellite;
        
        /// <summary>
        /// True if the current map has presets (used to show or not the preset button)
        /// </summary>
        public bool HasPresets
        {
            get { return _hasPresets; }
            set { SetProperty(ref _hasPresets, value); }
        }

        /// <summary>
        /// Drawer viewModel
        /// </summary>
        public IDrawerViewModel Drawer
        {
            get { return _drawer; }
            // OnDrawerChanged attaches OnDrawerHidden to the drawer that was just assigned.
            set { SetProperty(ref _drawer, value, OnDrawerChanged); }
        }

        /// <summary>
        /// The error message shown when the map cannot be loaded
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }

        /// <summary>
        /// True if a map can be displayed
        /// </summary>
        public bool HasMap
        {
            get { return _hasMap; }
            set { SetProperty(ref _hasMap, value); }
        }

        /// <summary>
        /// True if an item is selected on the map
        /// </summary>
        public bool HasSelectedItem
        {
            get { return _hasSelectedItem; }
            set { SetProperty(ref _hasSelectedItem, value); }
        }

        /// <summary>
        /// True once the map engine has been loaded
        /// </summary>
        public bool IsMapLoaded
        {
            get { return _isMapLoaded; }
            set { SetProperty(ref _isMapLoaded, value); }
        }

        /// <summary>
        /// True while map objects are being refreshed
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            private set { SetProperty(ref _isRefreshing, value); }
        }

        /// <summary>
        /// True while map object views are being created
        /// </summary>
        public bool IsCreatingViews
        {
            get { return _isCreatingViews; }
            private set { SetProperty(ref _isCreatingViews, value); }
        }

        /// <summary>
        /// True when the map is used to pick a location
        /// </summary>
        public bool LocationPickerMode
        {
            get { return _locationPickerMode; }
            set { SetProperty(ref _locationPickerMode, value); }
        }

        /// <summary>
        /// The map engine displaying the map
        /// </summary>
        public IMapEngineViewModel MapEngine
        {
            get { return _mapEngine; }
            set
            {
                // Detaching the old engine cancels its pending query and disposes its view
                // observer before the new engine is stored.
                if (_mapEngine != null)
                    UnsubscribeMapEngine();

                // OnMapEngineChanged runs as the change callback: map id, capability flags, map
                // control hand-off and layers.
                SetProperty(ref _mapEngine, value, OnMapEngineChanged);
                // Runs even when the value did not change, giving a fresh query token source and a
                // Loaded handler for the current engine.
                SubscribeMapEngine();
            }
        }

        /// <summary>
        /// The map engine implementation for the current map provider
        /// </summary>
        public IMapEngineImplementation MapEngineImplementation
        {
            get { return _mapEngineImplementation; }
            set { SetProperty(ref _mapEngineImplementation, value); }
        }

        /// <summary>
        /// The id of the displayed map
        /// </summary>
        public Guid MapId
        {
            get { return _mapId; }
            set
            {
                // Assigning a different id starts a redirect to that map; the task is not awaited
                // and its errors are only logged.
                SetProperty(ref _mapId, value, () => RedirectToMapAsync(_mapId)
                    .OnException(ex => _logger.LogError(ex, "Error calling RedirectToMapAsync"))
                    .FireAndForget());
            }
        }

        /// <summary>
        /// The maximum zoom of the displayed map
        /// </summary>
        public int MaxZoom
        {
            get { return _maxZoom; }
            private set
            {
                // The zoom limit is stored and also pushed to the current engine. ZoomOnMapObject
                // zooms non-geolocalised maps to one level below it.
                _maxZoom = value;
                if (_mapEngine != null)
                {
                    _mapEngine.MaxZoom = value;
                }
            }
        }

        /// <summary>
        /// True if the displayed map is geolocalised
        /// </summary>
        public bool IsGeoLocalisedMap
        {
            get { return _isGeoLocalisedMap; }
            private set { SetProperty(ref _isGeoLocalisedMap, value); }
        }

        /// <summary>
        /// True when the map is displayed in preview mode
        /// </summary>
        public bool PreviewMode
        {
            get { return _previewMode; }
            private set { SetProperty(ref _previewMode, value); }
        }

        /// <summary>
        /// True if the user can select another map
        /// </summary>
        public bool AllowChangingMaps
        {
            get { return _allowChangingMaps; }
            private set { SetProperty(ref _allowChangingMaps, value); }
        }

        /// <summary>
        /// True if the map engine is a leaflet map engine
        /// </summary>
        public bool IsLeafletMap
        {
            get { return _isLeafletMap; }
            private set { SetProperty(ref _isLeafletMap, value); }
        }

        /// <summary>
        /// True if the map engine supports the satellite map type
        /// </summary>
        public bool HasSupportForSatelliteMap
        {
            get { return _hasSupportForSatelliteMap; }
            private set { SetProperty(ref _hasSupportForSatelliteMap, value); }
        }

        /// <summary>
        /// The current view area of the map
        /// </summary>
        public IBounds ViewArea => _mapEngine?.ViewArea ?? DefaultViewArea;

        public IAsyncCommand SearchCommand { get; }

        public IAsyncCommand MapOptionCommand { get; }

        public IAsyncCommand GoBackCommand { get; }

        public IActionCommand ShowDefaultViewAreaCommand { get; }

        public IActionCommand ShowPresetsCommand { get; }

        public IActionCommand ToggleTrackingCommand { get; }

        public IActionCommand ToggleMapTypeChangeCommand { get; }

        public IAsyncCommand SelectMapCommand { get; }

        public IAsyncCommand ChooseCoordinateCommand { get; }

        /// <summary>
        /// The actions added by external modules
        /// </summary>
        public ISet<IExternalModuleActionItem> ExternalModuleActions
        {
            get { return _externalModuleActions; }
            // ExternalModuleActionServiceOnModuleActionAdded always assigns a new set, so this
            // setter raises a change for each batch of added actions.
            set { SetProperty(ref _externalModuleActions, value); }
        }

        /// <summary>
        /// True if the user is allowed to view offline users
        /// </summary>
        public bool CanShowOfflineUsers => _workspaceSecurityCenterClient?.IdentityClaims?.GrantedPrivileges?.Contains(new Guid("ED662EA4-57E3-4DF5-BBB2-6E9FC5FBBF93")) == true;

        /// <summary>
        /// True once the first map objects query has completed
        /// </summary>
        public bool InitialQueryDone
        {
            get { return _initialQueryDone; }
            set { SetProperty(ref _initialQueryDone, value); }
        }

        /// <summary>
        /// True if the map view changes trigger a refresh of the map objects
        /// </summary>
        public bool IsObservingViewChanges
        {
            get { return _isObservingViewChanges; }
            set { SetProperty(ref _isObservingViewChanges, value); }
        }

        /// <summary>
        /// The map objects displayed on the map
        /// </summary>
        public ObservableCollection<IMapObject> MapObjects { get; } = new ObservableCollection<IMapObject>();

        /// <summary>
        /// The entity types supported by the map object providers
        /// </summary>
        public ISet<string> DefaultEntityTypes { get; set; } = new HashSet<string>();

        /// <summary>
        /// True while the filter page is open. The view-change subscription skips refreshes during
        /// that time because the filter command runs its own refresh afterwards.
        /// </summary>
        private bool _isFiltering;
        
        /// <summary>
        /// Whether the map has been initialised for the current connection; cleared on
        /// disconnection so the next connection or navigation reloads.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Set first in Destroy. Main-thread callbacks check it so that views are not added or the
        /// drawer opened after teardown.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region Private Methods
        
        #region Drawer

        private void SubscribeDrawer()
        {
            // Does nothing when no drawer has been assigned.
            if (Drawer != null)
            {
                Drawer.DrawerHidden += OnDrawerHidden;
            }
        }

        private void UnsubscribeDrawer()
        {
            if (Drawer != null)
            {
                Drawer.DrawerHidden -= OnDrawerHidden;
            }
        }

        #endregion

        #region Map Engine
        private void SubscribeMapEngine()
        {
            // The token source is replaced before the engine check, so a null engine still leaves
            // a valid source behind.
            CreateNewQueryMapObjectCancellationToken();

            if (MapEngine != null)
            {
                MapEngine.Loaded += OnMapEngineLoaded;
            }
        }
        
        private void UnsubscribeMapEngine()
        {
            if (MapEngine != null)
            {
                MapEngine.Loaded -= OnMapEngineLoaded;
            }

            // Cancels any query started for the engine being detached.
            DisposeQueryMapObjectCancellationToken();
            // Clearing the reference bounds makes the next observer treat its first view change as
            // a trigger.
            _lastBoundsThatTriggeredViewChangedObserver = null;
            // Disposing and clearing the observer lets SubscribeToMapEngineViewChangedObserver
            // build a new one, since it returns early while one exists.
            _mapEngineViewChangedObserver?.Dispose();
            _mapEngineViewChangedObserver = null;
        }

        #endregion
        
        #region Role Connection State

        private void SubscribeToRoleConnectionStateChanges()
        {
            if (_roleConnectionStateService != null)
            {
                // Connection events drive OnConnectedAsync and OnDisconnectedAsync, which reload
                // or reset the page through _isLoaded.
                _roleConnectionStateService.Connected += OnRoleConnection;
                _roleConnectionStateService.Disconnected += OnRoleDisconnection;
            }
        }

        private void UnsubscribeFromRoleConnectionStateChanges()
        {
            if (_roleConnectionStateService != null)
            {
                _roleConnectionStateService.Connected -= OnRoleConnection;
                _roleConnectionStateService.Disconnected -= OnRoleDisconnection;
            }
        }
        
        #endregion

        #region Map Service
        private void SubscribeMapService()
        {
            if (_mapService != null)
            {
                // Selection target, selection change and repeated selection come from the map
                // service, as do requests to expose several items in a selection page.
                _mapService.SelectionTargetRequested += OnSelectionTargetRequested;
                _mapService.SelectedLocatableObjectChanged += OnSelectedEntityChanged;
                _mapService.SelectedLocatableObjectDidNotChange += OnSelectedEntityDidNotChange;
                _mapService.ExposeItemsRequested += OnExposeItemsRequested;
            }
        }
        
        private void UnsubscribeMapService()
        {
            if (_mapService != null)
            {
                _mapService.SelectionTargetRequested -= OnSelectionTargetRequested;
                _mapService.SelectedLocatableObjectChanged -= OnSelectedEntityChanged;
                _mapService.SelectedLocatableObjectDidNotChange -= OnSelectedEntityDidNotChange;
                _mapService.ExposeItemsRequested -= OnExposeItemsRequested;
            }
        }

        #endregion

        #region Events management

        private void SubscribeEvents()
        {
            _stateUiUpdateEvent = _eventAggregator.GetEvent<StateUiUpdateEvent>();
            // The handler may run off the UI thread, which is why it only records payloads under
            // _entitiesStateLock and leaves view updates to the debouncer.
            _stateUiUpdateEvent?.Subscribe(OnEntityStateUIUpdateReceived, EventThreadOption.AsyncNonUiThreadIfRequest);
        }

        private void UnsubscribeEvents()
        {
            _stateUiUpdateEvent?.Unsubscribe();
        }
        #endregion

        #region Map Objects
        
        private void SubscribeMapObjects()
        {
            // Every add, remove or reset of MapObjects is forwarded to
            // OnMapObjectsCollectionChanged, which schedules the matching engine view changes.
            if (MapObjects != null)
                MapObjects.CollectionChanged += OnMapObjectsCollectionChanged;
        }

        private void UnsubscribeMapObjects()
        {
            if (MapObjects != null)
                MapObjects.CollectionChanged -= OnMapObjectsCollectionChanged;
        }

        #endregion

        #region MapObjectProvider
        private void SubscribeMapObjectProviderRegistered()
        {
            // Only a component collection that raises change notifications can be watched;
            // otherwise later providers are not noticed.
            if (_workspace?.Components is INotifyCollectionChanged components)
            {
                components.CollectionChanged += OnComponentCollectionChanged;
            }
        }

        private void UnsubscribeMapObjectProviderRegistered()
        {
            if (_workspace?.Components is INotifyCollectionChanged components)
            {
                components.CollectionChanged -= OnComponentCollectionChanged;
            }
        }

        private async void OnComponentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A reset always counts, while adds and removes count only when at least one map
            // object provider is involved. For example, adding only a layer provider leaves the
            // filter unchanged.
            var shouldUpdateEntityFilter = e.Action switch
            {
                NotifyCollectionChangedAction.Reset => true,
                NotifyCollectionChangedAction.Add when e.NewItems.OfType<IMapObjectProvider>().Any() => true,
                NotifyCollectionChangedAction.Remove when e.OldItems.OfType<IMapObjectProvider>().Any() => true,
                _ => false
            };

            if (shouldUpdateEntityFilter)
            {
                // A reset neither hooks nor unhooks providers; only explicit adds and removes
                // change the Invalidated subscriptions.
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (var provider in e.NewItems.OfType<IMapObjectProvider>())
                        provider.Invalidated += OnProviderInvalidated;
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (var provider in e.OldItems.OfType<IMapObjectProvider>())
                        provider.Invalidated -= OnProviderInvalidated;
                }

                // The filter is rebuilt from the new provider set before providers are told the
                // allowed types, then the map is emptied and queried again so no object from the
                // old filter stays visible.
                InitializeEntityFilter(); //Refresh allowed Entity since editable role can now have more entities
                UpdateAllowedMapObjectToProviders(); //update providers allowed MapEntities
                ClearMapObjects(); //cleanup all MapObjects
                await UpdateMapViewAsync(); //trigger map objects refresh with new filters
            }
        }
        #endregion

        #region External Module Actions

        private void ExternalModuleActionServiceOnModuleActionAdded(object sender, IEnumerable<IExternalModuleAction<MapContext>> newExternalModuleActions)
        {
            // Materialised once so that counting and converting do not enumerate the source twice.
            var externalModuleActions = newExternalModuleActions.ToList();
            if (externalModuleActions.Count == 0)
                return;

            var externalModuleActionItems = externalModuleActions.ConvertToExternalModuleActionItems(ExternalActionMapContextCreator);
            // Copies the current set and adds to it, so items equal to ones already present are
            // kept once.
            var externalModuleActionItemsSet = new HashSet<IExternalModuleActionItem>(ExternalModuleActions);
            foreach (var externalModuleActionItem in externalModuleActionItems)
            {
                externalModuleActionItemsSet.Add(externalModuleActionItem);
            }

            ExternalModuleActions = externalModuleActionItemsSet;
        }
        
        private MapContext ExternalActionMapContextCreator()
        {
            // Each call builds a context from the current engine (geolocation mode None when there
            // is no engine), the current ViewArea and the live MapObjects collection.
            return new MapContext
            {
                GeolocationMode = MapEngine?.GeolocationMode ?? GeolocationMode.None,
                ViewArea = ViewArea,
                MapObjects = MapObjects
            };
        }

        #endregion

        #region Add/Clear/Invalidate/Remove MapObjects
        /// <summary>
        /// Adds the provided map objects to the <see cref="MapObjects"/> list and updates <see cref="_mapObjectsDictionary"/>.
        /// </summary>
        /// <param name="mapObjects">The map objects to add</param>
        private void AddMapObjects(IEnumerable<IMapObject> mapObjects)
        {
            // Same lock as ClearMapObjects and RemoveMapObjects, keeping MapObjects and
            // _mapObjectsDictionary consistent across threads.
            lock (MapObjects)
            {
                foreach (var mapObject in mapObjects)
                {
                    // When previewing an entity, only keep the map objects linked to it
                    if (_previewEntity != Guid.Empty && _previewEntity != mapObject.Link)
                        continue;

                    // An object whose GuidValue is already present is skipped, so a provider
                    // re-adding it creates no duplicate view. Objects whose Link differs from a
                    // non-empty _previewEntity have already been skipped above.
                    if (!_mapObjectsDictionary.ContainsKey(mapObject.GuidValue))
                    {
                        MapObjects.Add(mapObject);
                        _mapObjectsDictionary.Add(mapObject.GuidValue, mapObject);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all elements in the collection <see cref="MapObjects"/> 
        /// </summary>
        private void ClearMapObjects()
        {
            lock (MapObjects)
            {
                _mapObjectsDictionary.Clear();
                MapObjects.Clear();
            }
        }

        /// <summary>
        /// Updates the provided map objects with impacted views
        /// </summary>
        /// <param name="mapObjects">The collection of <see cref="IMapObject"/> to invalidate</param>
        private void InvalidateMapObjects(IEnumerable<IMapObject> mapObjects)
        {
            // Changes existing views in place: prefetch state and position are copied onto the
            // view's own map object, and then the view is asked to redraw. Objects that have no
            // view are ignored.
            foreach (var mapObject in mapObjects)
            {
                if (_views.TryGetValue(mapObject.GuidValue, out var view))
                {
                    // The prefetch flag is copied only when both the view's object and the
                    // incoming object are MobileMapObject.
                    if (view.MapObject is MobileMapObject target && mapObject is MobileMapObject source)
                    {
                        target.IsPrefetched = source.IsPrefetched;
                    }

                    view.MapObject.Latitude = mapObject.Latitude;
                    view.MapObject.Longitude = mapObject.Longitude;
                    view.RequestUpdate();
                }
            }

            // When the selected object is among the invalidated ones, the map recentres through
            // MoveToEntity over a snapshot of MapObjects.
            if (_mapService.SelectedLocatableObject != null && mapObjects.Any(item => item.GuidValue == _mapService.SelectedLocatableObject.GuidValue))
            {
                MoveToEntity(MapObjects.ToList(), _mapService.SelectedLocatableObject.GuidValue);
            }
        }

        /// <summary>
        /// Removes the provided map objects from the <see cref="MapObjects"/> list and updates <see cref="_mapObjectsDictionary"/>.
        /// </summary>
        /// <param name="mapObjects">The collection of <see cref="IMapObject"/> to remove</param>
        private void RemoveMapObjects(IEnumerable<IMapObject> mapObjects)
        {
            // Same lock as AddMapObjects and ClearMapObjects, so removals do not interleave with
            // additions.
            lock (MapObjects)
            {
                foreach (var mapObject in mapObjects)
                {
                    // The instance stored in the dictionary is removed, so an object passed as a
                    // different instance with the same GuidValue still removes the displayed one.
                    if (_mapObjectsDictionary.TryGetValue(mapObject.GuidValue, out var mapObjectToRemove))
                    {
                        MapObjects.Remove(mapObjectToRemove);
                        _mapObjectsDictionary.Remove(mapObjectToRemove.GuidValue);
                    }
                }
            }
        }
        
        #endregion
        
        #region Map entities

        /// <summary>
        /// Refreshes the map and the underlying data to optimize what is really happening before actually triggering the refresh of the map entities according to the new information
        /// <para>example: setting the map to its current state saves every query on the backend, but this action will try to refresh the map view too</para>
        /// </summary>
        /// <param name="mapId">The mapId</param>
        /// <param name="initialViewArea">The initial view area</param>
        public async Task RefreshEntitiesAsync(Guid mapId, IBounds initialViewArea)
        {
            // While logged off nothing is loaded; IsRefreshing is set and left for a later
            // connection to resolve.
            if (!_workspaceSecurityCenterClient.IsLoggedOn)
            {
                IsRefreshing = true;
                return;
            }

            try
            {
                // Without an explicit area, the view area of the map service's current context is
                // reused, for instance the one restored in OnNavigatedTo.
                initialViewArea ??= _mapService.CurrentContext?.ViewArea;
                // Loads the map entity, error state, default view and engine implementation before
                // any query.
                await SetInitialViewAsync(mapId, initialViewArea);
                
                //Optimizes the settings if the map and the data are not already in the required state
                if (InitialQueryDone)
                {
                    // Only after the first query has run. Before that, the first query comes from
                    // the view-change observer's initial StartWith(true) once the engine loads.
                    // False keeps any running query alive.
                    await UpdateMapViewAsync(false);
                }

                // The error has already been put in ErrorMessage for the page; here it is only
                // logged.
                if (!HasMap && !string.IsNullOrEmpty(ErrorMessage))
                {
                    _logger.LogWarning("Unable to load map: {message}", ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error occured while refreshing map entities");
            }
        }

        private async Task SetInitialViewAsync(Guid mapId, IBounds initialViewArea)
        {
            // Cleared first so a message from an earlier failed map does not remain once this map
            // loads.
            ErrorMessage = string.Empty;
            // Only the fields used below are requested.
            var map = await _workspaceSecurityCenterClient.GetEntityAsync<IMapEntity>(mapId, "Id", "Name", "GeoLocalized", "ProviderId", "MaxZoom");
            
            // A missing map and the default-map placeholder are both treated as no map, with the
            // no-default-map message.
            if (map == null || map.Id == Guids.DefaultMapId)
            {
                ErrorMessage = ResourcesProvider.GetString("STR_MAPS_ERROR_NODEFAULTMAP");
                HasMap = false;
                return;
            }
            
            // Cleared before the provider lookup so that assigning the same implementation again
            // below still registers as a change.
            MapEngineImplementation = null;
            _mapId = map.Id;
            Title = map.Name;

            try
            {
                // A failure is logged and DefaultViewArea keeps its earlier value; loading
                // continues.
                DefaultViewArea = await _mapService.GetMapDefaultViewAsync(_mapId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Exception thrown while trying to update the map's default view");
            }

            // An explicit initial area wins over the map's default view; both can be null, in
            // which case OnMapEngineLoaded falls back to the default view command.
            if (initialViewArea != null)
            {
                _initialViewArea = initialViewArea;
            }
            else
            {
                _initialViewArea = DefaultViewArea;
            }

            // The provider id selects the engine implementation and, further down, the initial map
            // type.
            var providerId = map.ProviderId;
            MapEngineImplementation = _mapService.GetMapEngineForProvider(providerId);
            if (MapEngineImplementation == null)
            {
                ErrorMessage = ResourcesProvider.GetString("STE_MESSAGE_INFO_MAP_PROVIDER_NOT_SUPPORTED");
                HasMap = false;
                return;
            }

            // The initial map type is chosen only when an engine already exists; the selector gets
            // the engine's supported types.
            if (_mapEngine != null)
            {
                _mapEngine.MapType = _mapSelectorService.GetMapTypeInitialSelection(providerId, _mapEngine.SupportedMapTypes);
            }

            // IsSatelliteMap is computed from the engine, so its change must be raised by hand
            // after the map type changes.
            RaisePropertyChanged(nameof(IsSatelliteMap));
            // MaxZoom also pushes the value into the current engine.
            MaxZoom = map.MaxZoom;
            IsGeoLocalisedMap = map.GeoLocalized;
        }
        
        #region Filter Entities
        private void InitializeEntityFilter()
        {
            // Starts from every type the providers support. The selected set and
            // DefaultEntityTypes are separate sets, so removing from one while iterating the other
            // is allowed.
            _entityFilter.SelectedEntityTypes = _mapService.GetSupportedMapObjectFromProviders().ToHashSet();
            DefaultEntityTypes = new HashSet<string>(_entityFilter.SelectedEntityTypes);
            try
            {
                //When previewMode don't remove non statically allowed entities because they can still be shown
                if (!_previewMode)
                {
                    // Outside preview mode, types missing from the persisted selection are
                    // dropped. With provider types {A, B} and persisted {B}, only B stays
                    // selected.
                    foreach (var entity in DefaultEntityTypes)
                    {
                        //If the entity is not in persistent settings, then it should not be shown
                        // This includes entities that we used to display but are no longer allowed
                        // because of user privileges.
                        if (!_mapsPersistentSettings.MapFilterSelectedEntityTypes.Contains(entity))
                        {
                            _entityFilter.SelectedEntityTypes.Remove(entity);
                        }
                    }
                }

                // An empty result falls back to every supported type. With provider types {A, B}
                // and persisted {} the selection becomes {A, B} again rather than an empty map.
                if (_entityFilter.SelectedEntityTypes.Count.Equals(0)) 
                    _entityFilter.SelectedEntityTypes = new HashSet<string>(DefaultEntityTypes);

                // Offline users are shown only when the privilege is granted and the persisted
                // flag is on; without the privilege both stay false.
                var canShowOfflineUsers = CanShowOfflineUsers;
                _entityFilter.ShowOfflineUsers = canShowOfflineUsers && _mapsPersistentSettings.MapFilterShowOfflineUsers;
                _entityFilter.CanShowOfflineUsers = canShowOfflineUsers;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while initializing map filter");            
            }
        }
        #endregion

        #endregion

        #region Role Advanced Settings

        private void SetupViewFromConfig(IRoleAdvancedSettingsService roleAdvancedSettingsService)
        {
            // Values of zero or less are ignored. Positive values are raised to at least 5 km, so
            // 2 becomes 5 and 12 stays 12.
            if (roleAdvancedSettingsService.TryGetValue(ViewEntityDistanceInKm.Name, out int viewEntityDistanceInKm) && viewEntityDistanceInKm > 0)
            {
                _viewEntityDistanceInKm = Math.Max(viewEntityDistanceInKm, 5);
            }

            // Any configured count is accepted but capped at 5000, so 8000 becomes 5000.
            if (roleAdvancedSettingsService.TryGetValue(ViewEntityMaxCount.Name, out int viewEntityMaxCount))
            {
                _viewEntityMaxCount = Math.Min(viewEntityMaxCount, 5000);
            }
        }
        #endregion
        #region Map Object Providers

        private void HookMapObjectProviders()
        {
            // Providers registered after this call are hooked by OnComponentCollectionChanged.
            var providers = _workspace.Components.Get<IMapObjectProvider>();
            if (providers != null)
            {
                foreach (var provider in providers)
                {
                    provider.Invalidated += OnProviderInvalidated;
                }
            }
        }

        private void UpdateAllowedMapObjectToProviders()
        {
            var providers = _workspace.Components.Get<IMapObjectProvider>();
            if (providers != null)
            {
                foreach (var provider in providers)
                {
                    // Each provider gets its own copy of the selected types, so none shares the
                    // filter's live set.
                    provider.UpdateAllowedEntityType(_entityFilter.SelectedEntityTypes.ToHashSet());
                }
            }
        }

        private async Task UnhookMapObjectProvidersAsync()
        {
            var providers = _workspace.Components.Get<IMapObjectProvider>();
            if (providers != null)
            {
                foreach (var provider in providers)
                {
                    // Detaches before clearing so that the provider's clear does not call back
                    // into this page. A failed clear is logged and the remaining providers are
                    // still cleared.
                    provider.Invalidated -= OnProviderInvalidated;
                    try
                    {
                        await provider.ClearAsync();
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Unable to clear provider {type}", provider.GetType());
                    }
                }
            }
        }

        #endregion
        
        #region Map Engine Changed
        private async void OnMapEngineChanged()
        {
            // The engine receives the current map id before anything else runs.
            MapEngine?.SetMapId(MapId);

            // The satellite toggle is offered only when the new engine lists Satellite; without an
            // engine the flags are false.
            HasSupportForSatelliteMap = MapEngine?.SupportedMapTypes.Contains(MapType.Satellite) == true;
            IsLeafletMap = MapEngine is ILeafletMapEngine;


            // A map service that owns the map control is given the new engine, or null when the
            // engine was cleared.
            if (_mapService is IMapControlOwner mapControlOwner)
            {
                mapControlOwner.SetMapControl(_mapEngine);
            }

            // Only a non-null engine clears the error message and loads layers; a null engine sets
            // HasMap to false.
            var mapEngineCreatedSucessfully = _mapEngine != null;
            if (mapEngineCreatedSucessfully)
            {
                ErrorMessage = string.Empty;
                // LoadLayers is async void, so layer creation runs alongside the tracking check
                // instead of before it.
                LoadLayers();
                await _mapEngine.CheckTrackingStatusAsync();
                // Android restores geolocation here; other platforms wait until OnMapEngineLoaded.
                if (_isAndroidOS)
                {
                    RestoreGeolocationMode(); //Needed only in android as ios needs to have the render created to be able to restore gps mode
                }
            }
            else
            {
                HasMap = false;
            }
        }
        
        private async void LoadLayers()
        {
            try
            {
                // The layer pass runs only when layer providers are registered.
                var layerProviders = _workspace.Components.Get<IMapLayerProvider>();
                if (layerProviders != null)
                {
                    // Building the context can move the engine to the initial area and also
                    // publishes the context to the map service.
                    var mapContext = UpdateMapContext();
                    foreach (var provider in layerProviders.Where(provider => provider.IsSupported(mapContext)))
                    {
                        // Layers are created one provider at a time. A null result is skipped, but
                        // an exception stops the remaining providers because a single try covers
                        // the loop.
                        var layers = await provider.CreateLayersAsync(mapContext);
                        if (layers == null)
                            continue;

                        _mapEngine.InsertLayers(layers);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while loading map layers");
            }
        }

        private IMapContext UpdateMapContext()
        {
            // Without an engine there is no context, and the map service's contexts stay as they
            // were.
            if (_mapEngine == null)
                return null;

            // ViewArea is null only when neither the engine nor DefaultViewArea has an area; the
            // engine is then moved to _initialViewArea first.
            if (ViewArea == null)
            {
                _mapEngine.MoveToRegion(_initialViewArea ?? DefaultViewArea, false);
            }

            // The context carries the map id, current area and geolocation flag, and becomes the
            // map service's current context.
            var mapContext = new Lantedor.Workspace.Components.Maps.MapContext(MapId, ViewArea, IsGeoLocalisedMap);
            _mapService.CurrentContext = mapContext;
            
            // In preview mode the saved context is left untouched, so OnNavigatedTo can later
            // restore the last normal view.
            if (!PreviewMode)
                _mapService.SavedContext = mapContext;
            
            return mapContext;
        }

        
        #endregion

        #region Map Objects / Views
        private async Task CreateViewsAsync(IList<IMapObject> mapObjects)
        {
            try
            {
                // Nothing is built without an engine or with an empty batch, and IsCreatingViews
                // still ends false.
                if (_mapEngine == null || mapObjects.Count == 0)
                    return;

                // View creation runs only when view builders are registered.
                var builders = _workspace.Components.Get<IMapObjectViewBuilder>();
                if (builders != null)
                {
                    IsCreatingViews = true;

                    // GuidValues already covered by a view. Each builder is offered only objects
                    // not handled by earlier builders, so the first builder that makes a view for
                    // an object wins.
                    var created = new HashSet<Guid>();
                    var createdViews = new List<IMapObjectView>(mapObjects.Count);

                    foreach (var builder in builders)
                    {
                        try
                        {
                            // The Where is evaluated by the builder when it enumerates, while
                            // `created` is updated only after the builder returns, so one
                            // builder's own duplicates are dropped by the check below.
                            var views = await builder.CreateViewsAsync(mapObjects.Where(mapObject => !created.Contains(mapObject.GuidValue)));
                            if (views != null)
                            {
                                foreach (var view in views)
                                {
                                    var mapObj = view.MapObject;
                                    // Views without a map object, or for an object already
                                    // covered, are discarded.
                                    if (mapObj != null && !created.Contains(mapObj.GuidValue))
                                    {
                                        createdViews.Add(view);
                                        created.Add(mapObj.GuidValue);
                                    }
                                    else
                                    {
                                        Debug.WriteLine("Warning: Invalid MapObjectView or null MapObject encountered.");
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            _logger.LogError(e, "Error occurred with MapObjectViewBuilder {id}", builder.UniqueId);
                        }
                    }

                    // _views and the engine are changed only on the main thread. Exceptions become
                    // a faulted task, so the await below rethrows them into the outer catch.
                    var task = _threadService.InvokeOnMainThreadAsync(() =>
                    {
                        // The page may have been destroyed while builders were running; the new
                        // views are then dropped.
                        if (_isDisposed)
                            return Task.CompletedTask;

                        try
                        {
                            var viewsToAdd = new List<IMapObjectView>(createdViews.Count);
                            foreach (var view in createdViews)
                            {
                                var mapObj = view.MapObject;
                                var mapObjId = mapObj.GuidValue;
                                // An object that got a view from an earlier pass keeps that view;
                                // the newly built one is neither registered nor shown.
                                if (!_views.ContainsKey(mapObjId))
                                {
                                    _views.Add(mapObjId, view);
                                    viewsToAdd.Add(view);
                                }
                            }

                            // States are requested only for views actually added, before they are
                            // handed to the engine.
                            PostCreateViews(viewsToAdd);
                            _mapEngine?.Add(viewsToAdd);
                        }
                        catch (Exception e)
                        {
                            return Task.FromException(e);
                        }

                        return Task.CompletedTask;
                    });

                    // A faulted or cancelled main-thread task throws here and is logged by the
                    // outer catch.
                    await task;

                    // Any outcome other than successful completion is turned into an exception so
                    // that it is logged.
                    if (task.Status != TaskStatus.RanToCompletion)
                        throw new Exception("pFunc method has failed to complete successfully");
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while creating map views");
            }
            finally
            {
                // Reset in every case, including the early returns and failures.
                IsCreatingViews = false;
            }
        }
        
        private void ClearViews()
        {
            // Engine and view dictionary are cleared together on the main thread, so _views never
            // lists views the engine no longer has.
            _threadService.InvokeOnMainThread(() =>
            {
                _mapEngine?.Clear();
                _views?.Clear();
            });
        }

        private void MoveToEntity(IEnumerable<IMapObject> allMapObjects, Guid entity)
        {
            // Matches by Link. No match, an empty id or a null list leaves the map unchanged.
            var mapObject = GetEntityMapObject(allMapObjects, entity);
            if (mapObject != null)
            {
                var coordinate = new GeoCoordinate(mapObject.Latitude, mapObject.Longitude);
                _threadService.InvokeOnMainThread(() =>
                {
                    _mapEngine?.SetView(coordinate);
                });
            }
        }

        private void ZoomOnEntity(IEnumerable<IMapObject> allMapObjects, Guid entity)
        {
            var mapObject = GetEntityMapObject(allMapObjects, entity);
            if (mapObject != null)
            {
                ZoomOnMapObject(mapObject);
            }
        }

        private void ZoomOnMapObject(IMapObject mapObject, bool centerInTheTopHalf = false)
        {
            if (mapObject != null)
            {
                // Geolocalised maps zoom to the object's bounds through the map service; other
                // maps centre on its coordinates at MaxZoom minus one, for example level 19 when
                // MaxZoom is 20.
                if (IsGeoLocalisedMap)
                {
                    var bounds = GetMapObjectBounds(mapObject);
                    _threadService.InvokeOnMainThreadAsync(async () =>
                    {
                        if (_mapService != null)
                        {
                            await _mapService.SetViewAreaAsync(bounds);

                            if (centerInTheTopHalf)
                            {
                                _mapEngine?.CenterMapObjectInTopHalf(mapObject);
                            }
                        }
                    });
                }
                else
                {
                    var coordinates = new GeoCoordinate(mapObject.Latitude, mapObject.Longitude);
                    _threadService.InvokeOnMainThreadAsync(async () =>
                    {
                        if (_mapEngine != null)
                        {
                            // The optional top-half centring runs after the view change, leaving
                            // room for the drawer below the object.
                            await _mapEngine.SetViewAsync(coordinates, MaxZoom - 1);
                            if (centerInTheTopHalf)
                            {
                                _mapEngine?.CenterMapObjectInTopHalf(mapObject);
                            }
                        }
                    });
                }
            }
        }

        private GeoBounds GetMapObjectBounds(IMapObject mapObject)
        {
            // Polygon shapes compute their bounds against the current ViewArea; any other object
            // supplies its own zoomed bounds.
            if (mapObject.IsShape() && mapObject is PolygonMapObjectBase shape)
            {
                return shape.GetZoomedGeoBounds(ViewArea);
            }
            else
            {
                return mapObject.GetZoomedGeoBounds();
            }
        }

        private IMapObject GetEntityMapObject(IEnumerable<IMapObject> allMapObjects, Guid entity)
        {
            IMapObject mapObject = null;
            // Returns the first object whose Link equals the id, or null for Guid.Empty, a null
            // list or no match.
            if (entity != Guid.Empty && allMapObjects != null)
            {
                mapObject = allMapObjects.FirstOrDefault(item => item.Link == entity);
            }

            return mapObject;
        }

        private void PostCreateViews(IEnumerable<IMapObjectView> views)
        {
            // Only entity views have states to ask for; the request also covers objects appearing
            // on the map for the first time.
            PublishEntitiesStateUpdateRequest(views.OfType<IEntityMapObjectView>().ToList());
        }
        #endregion

        #region Query
        private Task<List<IMapObject>> QueryMapObjectsAsync(CancellationToken cancellationToken, bool forceQuery = false)
        {
            // Unless forced, an unknown or too-wide view yields an empty list without calling the
            // map service.
            if (!forceQuery && !CanQueryBounds(ViewArea, IsGeoLocalisedMap))
                return Task.FromResult(new List<IMapObject>());
            
            // The query context also carries the preview entity and provider type filter, so
            // preview pages query only what they display.
            var context = new Lantedor.Workspace.Components.Maps.MapContext(MapId, ViewArea, IsGeoLocalisedMap, _previewEntity, _mapObjectsProviderTypeFilter);
            return _mapService.QueryMapObjectsAsync(context, cancellationToken);
        }

        private bool CanQueryBounds(IBounds bounds, bool isGeolocalised)
        {
            var canQuery = true;
            // A null area cannot be queried.
            if (bounds == null)
            {
                canQuery = false;
            }
            else if (isGeolocalised && _viewEntityDistanceInKm != ViewEntityDistanceInKm.DefaultValue)
            {
                // Width is measured along the centre latitude from west to east. With a 10 km
                // limit, a view 25 km wide is refused, while one 8 km wide is queried.
                var latitude = bounds.Center.Latitude;
                var  distance = GeoTools.GetDistance(latitude, bounds.West, latitude, bounds.East).Value;
                if (distance > _viewEntityDistanceInKm)
                {
                    canQuery = false;
                }
            }

            return canQuery;
        }
        #endregion

        #region Remove Views
        private void RemoveViews(IEnumerable<IMapObject> mapObjects)
        {
            var viewsToRemove = new List<IMapObjectView>();
            // _views is updated on the calling thread, while the engine removal below is sent to
            // the main thread.
            foreach (var mapObject in mapObjects)
            {
                if (_views.TryGetValue(mapObject.GuidValue, out var view))
                {
                    viewsToRemove.Add(view);
                    _views.Remove(mapObject.GuidValue);
                }
            }

            // The engine is left untouched once the page has been destroyed.
            _threadService.InvokeOnMainThread(() =>
            {
                if (_isDisposed)
                    return;

                _mapEngine?.Remove(viewsToRemove);
            });
        }
        #endregion

        #region Select Map
        private async Task<Guid?> SelectMapAsync()
        {
            // The map browser opens at the current map's parent area.
            var parentAreaId = await _mapService.GetCurrentMapParentAreaIdAsync();

            var mapBrowserParameters = new MapBrowserParameters
            {
                InitialRootEntityId = parentAreaId,
            };

            // A null result means no map was chosen; the caller then keeps the current map.
            var navigationResult = await NavigationService.NavigateAsyncWithResult<Guid?>(Pages.MapBrowser.Id, mapBrowserParameters);

            return navigationResult.Result;
        }
        #endregion

        #region Show Cameras
        private async Task<bool> ShowCameras(List<IElementView> selectedEntities, List<Guid> availableEntities)
        {
            var entities = new List<IEntity>();
            foreach (var entitySelectionView in selectedEntities)
            {
                var element = entitySelectionView.Element;
                // Only elements that are entities are passed on; other selections are ignored.
                if (element is IEntity entity)
                {
                    entities.Add(entity);
                }
            }

            await _cameraPresenterService.ShowCameraFromEntities(entities, availableEntities);

            // Always returns false once the camera presenter call has finished.
            return false;
        }
        #endregion

        #region Initialization
        private async Task InitializeMapEntities(Guid mapId, IBounds initialViewArea)
        {
            // IsBusy covers the whole initialisation and is reset even if it throws.
            IsBusy = true;
            try
            {
                // Objects from the previous map are removed before the new one is loaded.
                ClearMapObjects();

                if (_mapService != null)
                {
                    // Any selection is cleared first, but only when an engine already exists.
                    if (MapEngine != null)
                    {
                        await _mapService.SelectAsync(null);
                    }

                    // An empty id asks the map service for the last or default map; if that is
                    // null, the id stays empty and SetInitialViewAsync reports no default map.
                    if (mapId.Equals(Guid.Empty))
                    {
                        var mapEntity = await _mapService.GetLastOrDefaultMapAsync();
                        mapId = mapEntity?.Id ?? Guid.Empty;
                    }
                }

                // HasPresets is false when there is no presets service or the map has no presets.
                var initializedMapPresetsService = _mapPresetsService?.ForMap(mapId);
                HasPresets = initializedMapPresetsService != null && await initializedMapPresetsService.HasPresetsAsync();
                await RefreshEntitiesAsync(mapId, initialViewArea);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
        #region Map type change

        private void ExecuteMapTypeChangeCommand()
        {
            // The selector chooses the next type from the current one and the engine's supported
            // types; IsSatelliteMap is raised because it is derived from the engine.
            MapEngine.MapType = _mapSelectorService.ExecuteMapTypeToggle(MapEngine.MapType, MapEngine.SupportedMapTypes);
            RaisePropertyChanged(nameof(IsSatelliteMap));
        }

        #endregion

        #region Event Handlers

        #region Role Connection

        /// <summary>
        /// Invoked when the role connection is established.
        /// </summary>
        private void OnRoleConnection(object sender, ConnectedEventArgs connectedEventArgs)
        {
            // Event handlers cannot await, so the async work runs fire-and-forget with logging.
            OnConnectedAsync().OnException(ex => _logger.LogError(ex, "An exception has occurred while connecting the map page")).FireAndForget();
        }

        private async Task OnConnectedAsync()
        {
            // Only the first connection after a disconnection reloads; _isLoaded is tested and set
            // inside the gate so navigation and connection cannot both start a load.
            await _isLoadedSemaphore.WaitAsync();
            if (!_isLoaded)
            {
                _isLoaded = true;
                // The refresh is not awaited, so the gate is released while it is still running.
                RefreshEntitiesAsync(MapId, null)
                    .OnException(ex =>
                    {
                        _logger.LogError(ex, "An exception has occurred while updating map entities for map {MapId}", MapId);
                    }).FireAndForget();
            }
            _isLoadedSemaphore.Release();
        }

        private void OnRoleDisconnection(object sender, DisconnectedEventArgs disconnectedEventArgs)
        {
            OnDisconnectedAsync().OnException(ex => _logger.LogError(ex, "An exception has occurred while disconnecting the map page")).FireAndForget();
        }
        
        private async Task OnDisconnectedAsync()
        {
            await _isLoadedSemaphore.WaitAsync();
            // Clearing the flag makes the next connection or navigation run a full reload.
            _isLoaded = false;
            _isLoadedSemaphore.Release();
        }

        #endregion
        #region Entity States

        private void OnDebounceEntityStatesChanged()
        {
            // Drains every pending payload under the same lock its producer uses.
            lock (_entitiesStateLock)
            {
                foreach (var deferredState in _deferredEntitiesStateChange)
                {
                    var stateUIPayload = deferredState.Value;
                    var data = stateUIPayload.Data;
                    var views = _mapEngine?.Views.OfType<IEntityMapObjectView>();
                    // Each payload selects its target views from the engine's current views; when
                    // there is no engine or no target, the payload is dropped.
                    var targetedViews = stateUIPayload.FilterViews(views);
                    if (targetedViews == null)
                        continue;

                    // Data may be partial, so it is applied only when present and only to the
                    // selected views.
                    if (data is { } applicableData)
                    {
                        applicableData.ApplyToAffectedViews(targetedViews);
                    }

                    // Fresh states are then requested for the same views.
                    PublishEntitiesStateUpdateRequest(targetedViews.ToList());
                }

                // Every pending payload is removed, including those that found no target view.
                _deferredEntitiesStateChange.Clear();
            }
        }

        private void OnEntityStateUIUpdateReceived(StateUiPayload stateUIPayload)
        {
            lock (_entitiesStateLock)
            {
                // The latest payload for an identifier replaces earlier ones. Three payloads for
                // one entity within a debounce window result in only the third being applied.
                if (_deferredEntitiesStateChange.ContainsKey(stateUIPayload.Identifier))
                {
                    _deferredEntitiesStateChange[stateUIPayload.Identifier] = stateUIPayload;
                }
                else
                {
                    _deferredEntitiesStateChange.Add(stateUIPayload.Identifier, stateUIPayload);
                }

                // Each payload restarts the debounce so that a burst is handled in one pass.
                _entityStatesDebouncer.Trigger();
            }
        }
        
        private void PublishEntitiesStateUpdateRequest(IList<IEntityMapObjectView> entities)
        {
            // Request state of entities that will appear on the map or those that have moved
            if (entities.Any())
            {
                // One request covers all given entities; an empty list publishes nothing.
                var entityIds = entities.Select(entity => entity.EntityId).ToList();
                _eventAggregator?.GetEvent<EntityStateUIUpdateRequestEvent>()?.Publish(new EntityStateUIRequestData(entityIds));
            }
        }
        #endregion

        #region Map Engine

        private void OnMapEngineLoaded(object sender, EventArgs b)
        {
            // Loaded events that arrive when no engine is set are ignored.
            if (_mapEngine != null)
            {
                // IsMapLoaded is set on the main thread because the search and filter commands
                // observe it.
                _threadService.InvokeOnMainThreadAsync(() => IsMapLoaded = true).FireAndForget();
                // The initial area takes priority, with the map's default view as the fallback.
                if (_initialViewArea != null)
                {
                    _mapEngine.MoveToRegion(_initialViewArea, false);
                }
                else
                {
                    ExecuteShowDefaultViewAreaCommand(false);
                }

                // On non-Android platforms this is the first point where geolocation can be
                // restored.
                RestoreGeolocationMode();
                // Subscribing here starts the first query through the observer's StartWith(true).
                SubscribeToMapEngineViewChangedObserver();
            }
        }
        private IDisposable _mapEngineViewChangedObserver;
        private IBounds _lastBoundsThatTriggeredViewChangedObserver;

        private void SubscribeToMapEngineViewChangedObserver()
        {
            // Keeps a single observer per engine; UnsubscribeMapEngine clears it so that a later
            // call can build a new one.
            if (_mapEngineViewChangedObserver != null || MapEngine == null)
                return;

            // Turns ViewChanged into a stream, keeps only significant moves, and starts with one
            // true value so that subscribing triggers a refresh at once. Refreshes are
            // fire-and-forget with logging.
            _mapEngineViewChangedObserver = Observable.FromEventPattern<IBounds>(
                                    handler => MapEngine.ViewChanged += handler,
                                    handler => MapEngine.ViewChanged -= handler)
                .Select(args => args.EventArgs)
                .Select(bounds =>
                {
                    // Null bounds, or view observation being switched off, never trigger a
                    // refresh.
                    if (bounds == null || !IsObservingViewChanges)
                    {
                        return false;
                    }

                    // The first view change after subscribing always triggers.
                    var shouldUpdate = _lastBoundsThatTriggeredViewChangedObserver == null; // first condition to trigger update
                    if (!shouldUpdate)
                    {
                        // With a buffer ratio of 2 this threshold is 0.5 of the last triggering
                        // view.
                        const double TriggeringMapRatio = 1 / ViewAreaBufferRatioToRenderMapObjects;
                        var viewAreaHeight = Math.Abs(bounds.Height - _lastBoundsThatTriggeredViewChangedObserver.Height);
                        var viewAreaWidth = Math.Abs(bounds.Width - _lastBoundsThatTriggeredViewChangedObserver.Width);

                        var northViewAreaThreshold = TriggeringMapRatio * _lastBoundsThatTriggeredViewChangedObserver.Height;
                        var westViewAreaThreshold = TriggeringMapRatio * _lastBoundsThatTriggeredViewChangedObserver.Width;
                        // A size change above half the last triggering size triggers. With a last
                        // width of 10 units, a new width of 16 (difference 6 over threshold 5)
                        // triggers, but 14 does not.
                        var zoomLevelChanged = viewAreaHeight > northViewAreaThreshold || viewAreaWidth > westViewAreaThreshold;

                        var distanceToCenter = GeoTools.GetDistance(_lastBoundsThatTriggeredViewChangedObserver.Center, bounds.Center).ToMeters();
                        var distanceToNortheast = GeoTools.GetDistance(_lastBoundsThatTriggeredViewChangedObserver.Northeast, _lastBoundsThatTriggeredViewChangedObserver.Center).ToMeters();
                        // The centre must move more than half the last view's centre-to-northeast
                        // distance. With 2000 m to the corner, a pan of 1200 m triggers and one of
                        // 800 m does not.
                        var mapCenteringChanged = distanceToCenter.Value > TriggeringMapRatio * distanceToNortheast.Value;

                        shouldUpdate |= zoomLevelChanged || mapCenteringChanged;
                    }

                    // The reference changes only when a refresh fires, so several small pans add
                    // up against the same bounds until one crosses a threshold.
                    if (shouldUpdate)
                        _lastBoundsThatTriggeredViewChangedObserver = bounds;

                    return shouldUpdate;
                })
                .Where(shouldUpdate => shouldUpdate)
                .StartWith(true)
                .Subscribe(_ =>
                {
                    // While the filter page is open, view changes are ignored; the filter command
                    // refreshes afterwards.
                    if (!_isFiltering)
                    {
                        UpdateMapViewAsync()
                           .OnException(ex => _logger.LogError(ex, "An exception has occurred while processing map changes"))
                           .FireAndForget();
                    }
                });
        }

        private void RestoreGeolocationMode()
        {
            _mapEngine?.RestoreGeolocationMode(HasSelectedItem, PreviewMode);
        }
        #endregion
        #region Command handlers
        private async Task OnCommandGoBackExecuteAsync()
        {
            // When another page awaits a result, going back completes it with null and leaves
            // navigation to that caller.
            if (_taskCompletion != null)
            {
                _taskCompletion.TrySetResult(null);
            }
            else
            {
                await NavigationService.GoBackAsync();
            }
        }
        
        private void ExecuteShowDefaultViewAreaCommand(bool animated)
        {
            // Does nothing until both an engine and a default view area exist.
            if (_mapEngine != null && DefaultViewArea != null)
            {
                _mapEngine.ShowViewArea(DefaultViewArea, animated);
            }
        }
       
        private async void ExecuteShowPresetsCommand(bool animated)
        {
            if (_mapEngine != null)
            {
                // Without presets the button behaves like the default view command.
                if (HasPresets)
                {
                    var parameters = new ElementSelectionParameters
                    {
                        ElementSelectionHandler = new MapPresetsDelegateHandler(_mapId),
                        NavigationBarName = ResourcesProvider.GetString("STR_LABEL_PRESETS"),
                    };

                    var selectedItems = (await NavigationService.NavigateAsyncWithResult<List<object>>(Lantedor.Mobile.Interfaces.Pages.ElementSelection.Id, parameters)).Result;
                    if (selectedItems != null && selectedItems.Any())
                    {
                        IMapPresetItem mapPresetItem = null;
                        // Only the first preset item among the selected elements is used.
                        foreach (var selectedItem in selectedItems)
                        {
                            if (selectedItem is IMapPresetItem item)
                            {
                                mapPresetItem = item;
                                break;
                            }
                        }
                        if (mapPresetItem != null)
                        {
                            _mapEngine?.ShowViewArea(mapPresetItem.GeoBounds, animated);
                        }
                    }
                }
                else
                {
                    // Shown as the default view animated, through the command rather than the flag
                    // passed in here.
                    ShowDefaultViewAreaCommand.Execute();
                }
            }
        }

        private async Task ExecuteSelectMapCommandAsync()
        {
            var newMap = await SelectMapAsync();
            // A cancelled browser leaves the current map in place.
            if (newMap == null)
            {
                return;
            }

            // The search pin belongs to the old map, so it is cleared before MapId starts the
            // redirect.
            _mapService.ClearSearchPin();
            MapId = newMap.Value;
        }

        private async Task RedirectToMapAsync(Guid mapId)
        {
            var currentMapId = _mapService.CurrentContext?.MapId;
            // An empty id, or the map already in the current context, is ignored, so redirecting
            // to the displayed map costs nothing.
            if (mapId != Guid.Empty && mapId != currentMapId)
            {
                // Drawer content, views and selection from the old map are cleared before loading
                // the new one.
                _drawer.ResetRequested();
                ClearViews();
                CloseDrawer();
                // Default view and presets are loaded for the target map before the load gate is
                // entered.
                DefaultViewArea = await _mapService.GetMapDefaultViewAsync(mapId);
                HasPresets = await _mapPresetsService.ForMap(mapId).HasPresetsAsync();
                // The page is marked loaded under the gate so a connection event during the
                // redirect does not start a second load.
                await _isLoadedSemaphore.WaitAsync();
                try
                {
                    _isLoaded = true;
                    // The new map opens on its default view, not on any earlier initial area.
                    await RefreshEntitiesAsync(mapId, DefaultViewArea);
                    RestoreGeolocationMode();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "There was an error trying to initialize the map in ExecuteSelectMapCommand");
                }
                finally
                {
                    _isLoadedSemaphore.Release();
                }
            }
        }

        private async Task ExecuteChooseCoordinateCommandAsync()
        {
            try
            {
                DeviceGeolocation currentLocation = null;
                // A device position is asked for only while tracking is enabled.
                var isTrackingModeActive = MapEngine.IsTrackingModeEnabled;
                if (isTrackingModeActive)
                {
                    currentLocation = await _geolocationService.GetPositionAsync();
                }
                var isUserTracking = isTrackingModeActive && currentLocation != null;
                // The device position is used when tracking returned one; otherwise the centre of
                // the current view.
                var coordinates = isUserTracking ? new GeoCoordinate(currentLocation.Latitude, currentLocation.Longitude) : ViewArea.Center;
                var areaId = await _mapService.GetAreaIdForCurrentMapAsync();
                // The result holds the area id, not the map id, plus the chosen point and the
                // current view size.
                var result = new MapResults
                {
                    MapId = areaId,
                    Coordinate = coordinates,
                    GeoBoundsSize = new GeoBoundsSize(ViewArea.Width, ViewArea.Height),
                    IsCurrentDeviceLocation = currentLocation != null
                };
                // Completes the page's result task; the calling page receives the result from it.
                _taskCompletion.TrySetResult(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to choose coordinate.");
            }
        }

        private async Task OnCommandSearchExecuteAsync()
        {
            try
            {
                // The search page is told whether the map is geolocalised.
                var mapSearchParameters = new SearchParameters
                {
                    IsGeolocalised = IsGeoLocalisedMap,
                };

                await NavigationService.NavigateAsync(Pages.MapSearch.Id, mapSearchParameters, animated: true);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while opening map search");
                // Failures show a short toast in addition to the log.
                _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
            }
        }

        private async Task OnCommandMapFilterExecuteAsync()
        {
            try
            {
                // The supported types are copied so that the filter page does not see later
                // provider changes; the current filter is passed as its initial state.
                var parameters = new MapFilterParameters
                {
                    SupportedEntityTypes = DefaultEntityTypes.ToHashSet(), //Take a snapshot of the current values
                    InitialEntityFilter = _entityFilter
                };

                CloseDrawer();

                // Set before navigating so that view changes while the filter page is shown
                // trigger no refresh.
                _isFiltering = true;
                var filterResult = (await NavigationService.NavigateAsyncWithResult<EntityFilterData>(Pages.MapFilter.Id, parameters)).Result;

                var needsRefresh = false;
                if (filterResult != null)
                {
                    // An unchanged or cancelled filter leaves persisted settings and providers
                    // unchanged.
                    if (!filterResult.Equals(_entityFilter))
                    {
                        // The live filter object is updated in place because the providers and the
                        // next filter page use it.
                        _entityFilter.CopyFrom(filterResult);
                        var supportedEntities = _mapService.GetSupportedMapObjectFromProviders();
                        var persistentMapFilterAllowedEntityTypes = _mapsPersistentSettings.MapFilterSelectedEntityTypes;
                        var newMapFilterAllowedEntityTypes = new HashSet<string>(persistentMapFilterAllowedEntityTypes);

                        // A persisted type is dropped only when it is now unselected and supported
                        // by the current providers. With persisted {A, B, X}, supported {A, B} and
                        // selected {B}, A is dropped and X kept.
                        foreach (var entity in persistentMapFilterAllowedEntityTypes)
                        {
                            if (!_entityFilter.SelectedEntityTypes.Contains(entity) &&
                                supportedEntities.Contains(entity)) 
                                newMapFilterAllowedEntityTypes.Remove(entity);
                        }

                        // Newly selected types are added; the example ends as {B, X}, preserving X
                        // for when a provider of that type returns.
                        foreach (var entity in _entityFilter.SelectedEntityTypes)
                        {
                            if(!persistentMapFilterAllowedEntityTypes.Contains(entity))
                                newMapFilterAllowedEntityTypes.Add(entity);
                        }
                        // The selected types and the offline-users flag are saved for the next
                        // InitializeEntityFilter.
                        _mapsPersistentSettings.MapFilterSelectedEntityTypes = newMapFilterAllowedEntityTypes;
                        _mapsPersistentSettings.MapFilterShowOfflineUsers = _entityFilter.ShowOfflineUsers;
                        
                        needsRefresh = true;
                    }
                }

                // On change, providers receive the new allowed types and the map is emptied so
                // objects of deselected types disappear.
                if (needsRefresh)
                {
                    UpdateAllowedMapObjectToProviders();
                    ClearMapObjects(); //Need to clear everything that won't appear if it's still filtered
                }

                // Always refreshes, cancelling any query still running, even when the filter did
                // not change.
                UpdateMapViewAsync(true).FireAndForget();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while opening map option page");
                _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
            }
            finally
            {
                // Reset in every case so that view changes trigger refreshes again.
                _isFiltering = false;
            }
        }

        #endregion

        #region Map Object Provider

        private void OnProviderInvalidated(object sender, InvalidatedEventArgs e)
        {
            // Location picker mode shows no map objects, so provider changes are ignored.
            if (LocationPickerMode)
                return;

            // Events from non-providers, or providers that do not support the current context, are
            // ignored.
            if (sender is not IMapObjectProvider provider || !provider.IsSupported(_mapService?.CurrentContext))
                return;

            // Added and invalidated items go through the type and range filters together, so one
            // set of ids decides what may be shown.
            var impactedLocatables = new List<IMapObject>();
            if (e.AddedItems != null)
            {
                impactedLocatables.AddRange(e.AddedItems);
            }

            if (e.InvalidatedItems != null)
            {
                impactedLocatables.AddRange(e.InvalidatedItems);
            }

            var mapObjectsThatCanBeShown = FilterMapObjects(impactedLocatables);
            var mapObjectsThatCanBeShownIds = mapObjectsThatCanBeShown.Select(mo => mo.GuidValue).ToHashSet();

            if (e.AddedItems != null)
            {
                // Only added items that passed the filters are added to MapObjects.
                var mapObjectsThatShouldBeShown = e.AddedItems.Where(item => mapObjectsThatCanBeShownIds.Contains(item.GuidValue));
                AddMapObjects(mapObjectsThatShouldBeShown);
            }

            // Removed items are always removed, whatever the filters say.
            var mapObjectsToRemove = e.RemovedItems?.ToList() ?? new List<IMapObject>();

            if (e.InvalidatedItems != null)
            {
                // An invalidated item that no longer passes, for example one moved out of the
                // buffered view, is removed; one that still passes has its view updated.
                mapObjectsToRemove.AddRange(e.InvalidatedItems.Where(item => !mapObjectsThatCanBeShownIds.Contains(item.GuidValue)));
                var invalidatedMapObjectsThatShouldBeShown = e.InvalidatedItems.Where(item => mapObjectsThatCanBeShownIds.Contains(item.GuidValue));
                InvalidateMapObjects(invalidatedMapObjectsThatShouldBeShown);
            }
            // Removal runs last, after additions and view updates for this event.
            RemoveMapObjects(mapObjectsToRemove);
        }

        /// <summary>
        /// Filter map objects using map page filters
        /// only verify if item EntityTypeName is in selected filter
        /// </summary>
        /// <param name="mapObjectsToFilter">Map objects to filter</param>
        /// <returns>Map Objects that can be shown according the map page filters</returns>
        private IEnumerable<IMapObject> FilterMapObjectsFromMapPageFilters(IEnumerable<IMapObject> mapObjectsToFilter)
        {
            // Without a selected type set, nothing is filtered by type.
            if (_entityFilter?.SelectedEntityTypes == null)
                return mapObjectsToFilter;

            var mapObjectsOfSelectedEntityType = new List<IMapObject>();
            foreach (var mapObject in mapObjectsToFilter)
            {
                // Keeps only objects whose entity type name is among the selected types.
                var entityTypeName = mapObject.GetEntityTypeName();
                if (_entityFilter.SelectedEntityTypes.Contains(entityTypeName))
                {
                    mapObjectsOfSelectedEntityType.Add(mapObject);
                }
            }

            return mapObjectsOfSelectedEntityType;
        }

        /// <summary>
        /// Filter map objects if map is in preview mode and distance limit has been defined
        /// </summary>
        /// <param name="mapObjectsToFilter">Map Objects to filter</param>
        /// <returns>Map Objects that can be shown if map is in preview mode and we are not at the default distance limit</returns>
        private IEnumerable<IMapObject> FilterMapObjectsInRange(IEnumerable<IMapObject> mapObjectsToFilter)
        {
            // Preview mode shows everything the query returned, regardless of range.
            if (PreviewMode)
                return mapObjectsToFilter;

            // Materialised once because the list is scanned several times below.
            var enumerable = mapObjectsToFilter as IList<IMapObject> ?? mapObjectsToFilter.ToList();
            var viewArea = ViewArea ?? DefaultViewArea;

            // A view that cannot be queried yields an empty list. DisplayViewableMapObjects then
            // removes every displayed object.
            if(CanQueryBounds(viewArea, IsGeoLocalisedMap))
            {
                // The area is scaled by ViewAreaBufferRatioToRenderMapObjects (2) so that objects
                // just off screen are already present when the user pans.
                var bufferedViewArea = GeoMath.Multiply(viewArea, ViewAreaBufferRatioToRenderMapObjects);
                // The map service limits the result to objects inside the buffered area, at most
                // _viewEntityMaxCount of them.
                var filteredRangeMapObjects = _mapService.FilterMapObjectsInBounds(enumerable, bufferedViewArea, _viewEntityMaxCount);
                var selectedItem = _mapService.SelectedLocatableObject;
                // The selected object is added back when it was in the input but fell outside the
                // filter, so the selection does not disappear.
                if (selectedItem != null && enumerable.Any(item => item.GuidValue == selectedItem.GuidValue) && !filteredRangeMapObjects.Any(item => item.GuidValue == selectedItem.GuidValue))
                {
                    var mapObjectsWithSelection = filteredRangeMapObjects.ToList();
                    mapObjectsWithSelection.Add(selectedItem);
                    return mapObjectsWithSelection;
                }
                return filteredRangeMapObjects;
            }

            return new List<IMapObject>();
        }

        private IEnumerable<IMapObject> FilterMapObjects(IEnumerable<IMapObject> mapObjectsToFilter)
        {
            // Type filter first, then range filter.
            var mapObjectFromFilters = FilterMapObjectsFromMapPageFilters(mapObjectsToFilter).ToList();
            return FilterMapObjectsInRange(mapObjectFromFilters);
        }
        #endregion

        #region Collection Changed
        private async void OnMapObjectsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Without an engine, changes are not queued.
            if (_mapEngine == null)
                return;

            // A reset clears the engine and _views at once instead of going through the debounce.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ClearViews();
            }
            else
            {
                // Adds and removes are queued under the async lock; a replace contributes to both
                // lists.
                if (e.NewItems != null)
                {
                    await _deferredLock.WaitAsync();
                    try
                    {
                        _deferredInsert.AddRange(e.NewItems.Cast<IMapObject>());
                    }
                    finally
                    {
                        _deferredLock.Release();
                    }
                }

                if (e.OldItems != null)
                {
                    await _deferredLock.WaitAsync();
                    try
                    {
                        _deferredRemove.AddRange(e.OldItems.Cast<IMapObject>());
                    }
                    finally
                    {
                        _deferredLock.Release();
                    }
                }

                // The view pass runs once the debouncer fires, covering every change queued so
                // far.
                _debounceCreateViews.Trigger();
            }
        }

        private async Task OnDebounceCreateViewsAsync()
        {
            // No view work after teardown or without an engine.
            if (_isDisposed || _mapEngine == null)
                return;

            await _deferredLock.WaitAsync();
            try
            {
                // Removals run before inserts, so an object removed and re-added in the same
                // window loses its old view and gets a new one.
                RemoveViews(_deferredRemove);
                _deferredRemove.Clear();

                // Queued inserts are cleared after creation, including objects for which no
                // builder produced a view.
                await CreateViewsAsync(_deferredInsert);
                _deferredInsert.Clear();
            }
            finally
            {
                _deferredLock.Release();
            }
        }

        private async Task UpdateMapViewAsync(bool cancelOutstandingCalls = false)
        {
            // True cancels any running query and gives a fresh token.
            if (cancelOutstandingCalls)
            {
                CreateNewQueryMapObjectCancellationToken();
            }

            // While logged off no query runs and IsRefreshing is left set.
            if (!_workspaceSecurityCenterClient.IsLoggedOn)
            {
                IsRefreshing = true;
                return;
            }

            // Without an engine or a token source (between UnsubscribeMapEngine and the next
            // SubscribeMapEngine) there is nothing to refresh.
            if (_mapEngine == null || _queryMapObjectCancellationTokenSource == null)
                return;

            // The map service context reflects the current view before querying.
            UpdateMapContext();

            // The location picker shows no map objects, so the refresh ends here.
            if (LocationPickerMode)
            {
                IsRefreshing = false;
                return;
            }

            // Queries when the view is known, and also before the first query so that it can be
            // forced.
            if (ViewArea != null || !InitialQueryDone)
            {
                IsRefreshing = true;
                var cancellationToken = _queryMapObjectCancellationTokenSource.Token;
                try
                {
                    // When a query is already running, this call skips its own query and shows the
                    // last _allMapObjects.
                    if (_isQuerying == false)
                    {
                        _isQuerying = true;
                        try
                        {
                            //Previously the query was skipped in fetchMapObjects if cancel occurs until we receive the response before calling query and lost entityViews updating for views at screen
                            bool forceQuery = !InitialQueryDone; //In case initial query is not done, we must trigger the query
                            // The first query is forced past the bounds check. After
                            // ConfigureAwait(false) the method may continue on a background
                            // thread, so engine work further down goes through _threadService.
                            _allMapObjects = await QueryMapObjectsAsync(cancellationToken, forceQuery).ConfigureAwait(false);
                            // A cancelled query returns without marking the initial query done or
                            // touching the display.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }

                            // From now on RefreshEntitiesAsync calls UpdateMapViewAsync itself.
                            InitialQueryDone = true; //Mark InitialResult as Done
                        }
                        catch (Exception ex)
                        {
                            // Errors of a cancelled query are dropped quietly; others are logged
                            // and rethrown to the outer catch.
                            if (!cancellationToken.IsCancellationRequested)
                            {
                                _logger.LogError(ex, "An exception has occurred querying map objects");
                                throw;
                            }

                            return;
                        }
                        finally
                        {
                            // A cancelled query leaves _isQuerying set; the token replacement that
                            // caused the cancellation has already reset it.
                            if (!cancellationToken.IsCancellationRequested)
                            {
                                _isQuerying = false;
                            }
                        }
                    }

                    //This case only happens when arriving from Search or directly in a Preview of an entity
                    if (PreviewMode && !_hasZoomedOnPreviewEntity && InitialQueryDone)
                    {
                        // Preview pages zoom on their entity once, after the first query has
                        // returned its objects.
                        ZoomOnEntity(_allMapObjects, _previewEntity);
                        _hasZoomedOnPreviewEntity = true;
                    }
                    else //Otherwise we should setMapContext to the current map data each time we refresh map
                    {
                        // Other refreshes republish the context for the view being shown.
                        UpdateMapContext();
                    }

                    // Applies the range filter and syncs MapObjects with the query result.
                    DisplayViewableMapObjects(_allMapObjects, cancellationToken);
                    // Any pending selection target can be resolved once MapObjects is up to date.
                    SelectTargetedEntity();
                }
                catch (Exception ex)
                {
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        _logger.LogError(ex, "An exception has occurred refreshing map objects");
                    }
                }
                finally
                {
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        // IsRefreshing ends true while another query is still running, and false
                        // otherwise.
                        IsRefreshing = _isQuerying;
                    }
                }
            }
        }

        private void CreateNewQueryMapObjectCancellationToken()
        {
            // A new cycle may query immediately, even if the cancelled query never cleared the
            // flag.
            _isQuerying = false;
            DisposeQueryMapObjectCancellationToken();
            _queryMapObjectCancellationTokenSource = new CancellationTokenSource();
        }

        private void DisposeQueryMapObjectCancellationToken()
        {
            // Cancels before disposing so that awaiting queries see the cancellation; the field is
            // then null until a new source is made.
            _queryMapObjectCancellationTokenSource?.Cancel(false);
            _queryMapObjectCancellationTokenSource?.Dispose();
            _queryMapObjectCancellationTokenSource = null;
        }

        private void DisplayViewableMapObjects(IReadOnlyCollection<IMapObject> mapObjectsToFilter, CancellationToken cancellationToken)
        {
            if (!_workspaceSecurityCenterClient.IsLoggedOn)
                return;

            // An empty result removes every displayed object.
            if (!mapObjectsToFilter.Any())
            {
                ClearMapObjects();
            }
            else
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Only the range filter runs here, on the query result.
                var mapObjectsToAdd = FilterMapObjectsInRange(mapObjectsToFilter);
                var mapObjectsThatCanBeShownIds = mapObjectsToAdd.Select(mo => mo.GuidValue).ToHashSet();

                // Displayed objects absent from the new set are collected before any change.
                var mapObjectsToRemove = MapObjects.Where(item => !mapObjectsThatCanBeShownIds.Contains(item.GuidValue)).ToList();
                // Skipped when a newer refresh has cancelled this one; additions come before
                // removals.
                if (!cancellationToken.IsCancellationRequested)
                {
                    //offers the flexibility on adding and removing the right MO after UpdateMapMAVAsync Cancellation
                    AddMapObjects(mapObjectsToAdd);
                    RemoveMapObjects(mapObjectsToRemove);
                }
            }
        }

        private void SelectTargetedEntity()
        {
            // Select entity only if logged on, as connection might have been reestablished
            // between UpdateMapViewAsync from RefreshEntities call and this section
            if (_workspaceSecurityCenterClient.IsLoggedOn)
            {
                // Nothing to do when no target was requested.
                if (_targetedId != Guid.Empty)
                {
                    // Matches by GuidValue among the displayed objects, so the target is found
                    // only once a query has brought it in.
                    var mapObjectToSelect = MapObjects.FirstOrDefault(item => item.GuidValue == _targetedId);
                    if (mapObjectToSelect != null)
                    {
                        // Selection happens on the main thread and only when the object is not
                        // already selected.
                        if (_mapService != null && _mapService.SelectedLocatableObject != mapObjectToSelect)
                        {
                            _threadService.InvokeOnMainThread(() =>
                            {
                                _mapService?.SelectAsync(mapObjectToSelect)
                                    .OnException(exception => _logger.LogError(exception, "Unable to select map object"))
                                    .FireAndForget();
                            });
                        }
                    }

                    // The target is consumed after one attempt, whether or not it was found.
                    _targetedId = Guid.Empty;
                }
            }
        }

        #endregion

        #region Navigation / OnAndroidBackButtonPressed
        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);

            // Subscribed before the logged-on check, so a later connection can still load the
            // page.
            SubscribeToRoleConnectionStateChanges();

            // While logged off the page waits for OnConnectedAsync to load it.
            if (!_workspaceSecurityCenterClient.IsLoggedOn)
                return;

            IBounds initialViewArea = null;
            var mapId = Guid.Empty;

            // A fresh navigation resets preview and picker state and turns view observation on;
            // the parameters below can override them.
            if (!parameters.IsNavigatingBack)
            {
                _previewEntity = Guid.Empty;
                LocationPickerMode = false;
                IsObservingViewChanges = true;
            }
            else
            {
                // Coming back, the engine and view observer are subscribed again because
                // OnNavigatedFrom detached them.
                SubscribeMapEngine(); //Subscribe to map engine to have latest values
                SubscribeToMapEngineViewChangedObserver();
            }

            MapParameters mapParams = null;
            // Parameters carrying a result task also carry the map parameters.
            if (parameters is MapParametersWithResult mapParametersWithResult)
            {
                _taskCompletion = mapParametersWithResult.TaskCompletion;
                mapParams = mapParametersWithResult.MapParameters;
            }
            else if (parameters is MapParameters mapParameters)
            {
                mapParams = mapParameters;
            }

            if (mapParams != null)
            {
                initialViewArea = mapParams.ViewArea;
                _previewEntity = mapParams.ZoomedEntity;
                _mapObjectsProviderTypeFilter = mapParams.MapObjectProviderTypeFilter;
                // Callers can switch off refreshing on view changes, for example for a fixed
                // preview.
                IsObservingViewChanges = mapParams.ObserveViewChanges;
                LocationPickerMode = mapParams.LocationPickerMode;
                mapId = mapParams.MapId;
                //entity provider filtering has happened or an entity is being targeted, so enter into preview mode for filtered maps
                PreviewMode = (mapParams.ForcePreviewMode || _previewEntity != Guid.Empty || initialViewArea != null) || LocationPickerMode;
                // Preview mode is on when forced, when an entity is targeted, when an initial area
                // is given, or in picker mode; for example, opening with only a ZoomedEntity gives
                // PreviewMode true and AllowChangingMaps false. Without map parameters both keep
                // their previous values.
                AllowChangingMaps = !PreviewMode || LocationPickerMode;
            }

            //On Preview Mode we should not store the context, but in the default mode, we should save the last context
            if (!PreviewMode)
            {
                // Outside preview the remembered context becomes current and is then cleared, so
                // it is used once.
                _mapService.CurrentContext = _mapService.SavedContext;
                _mapService.SavedContext = null; //reset saved Context;
            }

            // Gate for _isLoaded, shared with connection handling and redirects.
            await _isLoadedSemaphore.WaitAsync();
            try
            {
                // The first load rebuilds the filter, updates providers and loads the map; later
                // arrivals only reclaim the map control.
                if (!_isLoaded)
                {
                    //On first load we should Initialize the level for All Entity Types
                    _isLoaded = true;
                    InitializeEntityFilter();
                    UpdateAllowedMapObjectToProviders();
                    await InitializeMapEntities(mapId, initialViewArea);
                }
                else
                {
                    //If Resumed from a go back and we have a result to process
                    bool comingBackWithDrawerSet = parameters.IsNavigatingBack && Drawer != null && Drawer.ShouldDrawerStayOpenWhenNavigatingBackTo && Drawer.IsShown;
                    // Coming back to an open drawer that should stay open, the map control is not
                    // reclaimed.
                    if (!comingBackWithDrawerSet && _mapService is IMapControlOwner mapControlOwner && _mapEngine != null)
                    {
                        mapControlOwner.SetMapControl(_mapEngine);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "There was an error trying to initialize the map in OnNavigatedTo");
            }
            finally
            {
                _isLoadedSemaphore.Release();
            }

            // On Android geolocation is restored on fresh navigations; coming back keeps the
            // current mode.
            if (_isAndroidOS && !parameters.IsNavigatingBack)
            {
                RestoreGeolocationMode(); //Needed only in android as ios needs to have the render created to be able to restore gps mode
            }
        }

        public override async Task OnNavigatedFrom()
        {
            await base.OnNavigatedFrom();
            // Connection changes are not watched while the page is not shown.
            UnsubscribeFromRoleConnectionStateChanges();
            // Cancels any running query and drops the view observer; both are restored when
            // navigating back.
            UnsubscribeMapEngine();
        }

        public override async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // Map parameters redirect this page to the requested map, and the method then returns
            // false.
            if (parameters is MapParameters mapParameters)
            {
                await RedirectToMapAsync(mapParameters.MapId);
                return false;
            }

            return await base.CanNavigateAsync(parameters);
        }

        public override bool OnAndroidBackButtonPressed()
        {
            // The drawer handles the back button; false when no drawer is set.
            return Drawer?.OnAndroidBackButtonPressed() ?? false;
        }
        #endregion

        #region Selection

        private void OnDrawerChanged()
        {
            // Attaches the hidden handler for the drawer that was just assigned.
            SubscribeDrawer();
        }

        private async void OnDrawerHidden(object sender, DrawerHiddenEventArgs args)
        {
            try
            {
                // The engine removes the highlight from the selected object; a failure is logged
                // and selection is still cleared.
                if (_mapEngine != null)
                    await _mapEngine.Unselect(_mapService?.SelectedLocatableObject);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Exception while hiding drawer");
            }

            // Selection is cleared in the map service once the drawer hides.
            if (_mapService != null)
                await _mapService.SelectAsync(null);

            // In preview mode the map returns to the previewed entity after closing the drawer.
            if (PreviewMode)
            {
                ZoomOnEntity(_allMapObjects, _previewEntity);
            }
        }

        private void OnSelectionTargetRequested(object sender, Guid selectionTarget)
        {
            // Stored for SelectTargetedEntity, which runs after the next refresh.
            _targetedId = selectionTarget;
            var shouldAskForInformationToTheEntity = _targetedId != null;
            // HasSelectedItem also affects RestoreGeolocationMode.
            HasSelectedItem = shouldAskForInformationToTheEntity;
        }

        private void OnSelectedEntityDidNotChange(object sender, IMapObject locatable)
        {
            // Selecting the current object again only recentres it in the top half.
            if (locatable != null && locatable == _mapService?.SelectedLocatableObject)
            {
                _mapEngine?.CenterMapObjectInTopHalf(locatable);
            }
        }

        private void OnSelectedEntityChanged(object sender, IMapObject locatable)
        {
            // Deselection resets the drawer.
            HasSelectedItem = locatable != null;
            if(!HasSelectedItem)
            {
                _drawer.ResetRequested();
            }
            else
            {
                // A selection stops geolocation following so the map does not move away from the
                // object.
                if(_mapEngine != null)
                    _mapEngine.GeolocationMode = GeolocationMode.None;

                // The same object with its drawer already shown needs no further work.
                if (_drawer is { IsShown: true } && locatable == _lastSelectedLocatable)
                    return;

                if (locatable != null)
                {
                    OpenDrawer(locatable);
                    // Zooms in only when the view is wider than the object's bounds; otherwise it
                    // just centres.
                    if (IsZoomNeeded(locatable))
                    {
                        ZoomOnMapObject(locatable, true);
                    }
                    else
                    {
                        _mapEngine?.CenterMapObjectInTopHalf(locatable);
                    }
                }
                else
                {
                    CloseDrawer();
                }
            }
        }

        private bool IsZoomNeeded(IMapObject mapObject)
        {
            // Compares the view radius with the radius of the object's zoomed bounds, both in
            // meters.
            var shapeBounds = GetMapObjectBounds(mapObject);
            var currentZoomLevel = (int)_mapEngine.ViewArea.ToMapSpan().Radius.Meters;
            var shapeZoomLevel = (int)shapeBounds.ToMapSpan().Radius.Meters;
            // With a 3000 m view radius and 500 m object bounds the map zooms in; with a 200 m
            // view radius it only centres.
            return currentZoomLevel > shapeZoomLevel;
        }
        
        private void OpenDrawer(IMapObject locatable)
        {
            var items = new List<object>();
            // Only four kinds of map object open the drawer; the first matching case wins when an
            // object fits more than one.
            switch (locatable)
            {
                case IEntityMapObject entityMapObject:
                    items.Add(entityMapObject);
                    break;
                case IDatumMapObject datumMapObject:
                    items.Add(datumMapObject);
                    break;
                case IIncidentMapObject incidentMapObject:
                    items.Add(incidentMapObject);
                    break;
                case IMcIncidentMapObject mcIncidentMapObject:
                    items.Add(mcIncidentMapObject);
                    break;
            }

            // Other objects get no drawer.
            if (items.Any())
            {
                _threadService.InvokeOnMainThread(() =>
                {
                    if (_isDisposed)
                        return;

                    // The drawer is shown on the main thread with the map page id, unless the page
                    // has been destroyed.
                    _drawer.SetRequestedAsync(items, (Guid?)new Guid(Lantedor.Mobile.Interfaces.Pages.Map.Id))
                        .ContinueWith(completedTask =>
                        {
                            // The object is remembered only when the drawer reports success.
                            if (completedTask.Result)
                            {
                                _lastSelectedLocatable = locatable;
                            }
                        })
                        .OnException(ex => _logger.LogError(ex, "Unable to show the map's drawer"))
                        .FireAndForget();
                });
            }
        }

        public void CloseDrawer()
        {
            // Clears selection without awaiting it, then resets the drawer.
            _mapService.SelectAsync(null);
            _drawer?.ResetRequested();
        }
        
        private async void OnExposeItemsRequested(object sender, List<IMapObject> mapObjects)
        {
            //Get the root entities, no camera priority
            var selectableItems = new List<IMapObject>();
            // Mobile applications to replace with their last logged user, since the selection page
            // lists users.
            var applicationsToGetUser = new List<Guid>();
            foreach (var mapObject in mapObjects)
            {
                // Objects without a Link are left out of the selection page.
                if (mapObject.Link != null)
                {
                    if (mapObject.Type != EntityTypeId.MobileApp)
                    {
                        selectableItems.Add(mapObject);
                    }
                    else
                    {
                        // We need to get the user that has logged in the app to be able to select it in the item selection page
                        applicationsToGetUser.Add(mapObject.Link.Value);
                    }
                }
            }
            // Maps each user id to the application it came from, so choosing the user selects that
            // application's map object.
            var userApplications = new Dictionary<Guid, Guid>();
            var extraSelectableItems = new List<Guid>();

            // Get the users that are logged in the app
            if (applicationsToGetUser.Count > 0)
            {
                try
                {
                    var applicationEntities = await _workspaceSecurityCenterClient.GetEntitiesAsync<IMobileApplicationEntity>(applicationsToGetUser, "Id", "Name", "LastLoggedUser");
                    foreach (var application in applicationEntities)
                    {
                        // An application with no logged user is listed by its own id.
                        if (application.LastLoggedUser != Guid.Empty)
                        {
                            // When two applications share a user, that user is listed once and
                            // mapped to the first application.
                            if (!userApplications.ContainsKey(application.LastLoggedUser))
                            {
                                userApplications.Add(application.LastLoggedUser, application.Id);
                                extraSelectableItems.Add(application.LastLoggedUser);
                            }
                        }
                        else
                        {
                            // Such an application is offered as an extra selectable item under its
                            // own id.
                            extraSelectableItems.Add(application.Id);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Unable to expose map items");
                }
            }

            try
            {
                // Single selection picks a map object; multi-selection goes to ShowCameras.
                var parameters = new ElementSelectionParameters
                {
                    MultiselectCommandName = ResourcesProvider.GetString("STR_SHOW"),
                    ElementSelectionHandler = new MapSelectionPageDelegate(selectableItems, extraSelectableItems, null, _cameraPresenterService.CameraHolderTypes.ToHashSet())
                    {
                        MultiSelectionHandler = ShowCameras
                    }
                };
                // The list is copied so the first item can be read below.
                var selectedItems = (await NavigationService.NavigateAsyncWithResult<List<object>>(Lantedor.Mobile.Interfaces.Pages.ElementSelection.Id, parameters)).Result?.ToList();

                if (selectedItems != null && selectedItems.Count > 0)
                {
                    var selected = selectedItems[0];

                    // If an application is selected, we need to get the user logged in the application and select it in the map
                    var selectedId = selected is IEntity entity ? entity.Id : (selected is IIncidentItem incidentItem ? incidentItem.Id : Guid.Empty);
                    // A chosen user that came from an application is turned back into that
                    // application's id. User U from application A gives A, then the map object
                    // with Link A.
                    if(userApplications.ContainsKey(selectedId))
                    {
                        selectedId = userApplications[selectedId];
                    }
                    // Only objects from this request are searched; no match leaves the selection
                    // unchanged.
                    var mapObjectSelected = mapObjects.FirstOrDefault(item => item.Link == selectedId);
                    // If the object is serialized, it can be null but the selected items are really in the mapObjects
                    if (mapObjectSelected != null)
                    {
                        await _mapService.SelectAsync(mapObjectSelected);
                    }
                }
                else
                {
                    // An empty or cancelled selection unselects on the engine.
                    if (_mapEngine != null)
                        await _mapEngine.Unselect(null);
                }

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to select entity in map");
            }
        }
        #endregion

        #endregion

        #endregion

        #region Abstract Methods
        protected override void Destroy(bool destroying)
        {
            try
            {
                if (destroying)
                {
                    // Set first so that queued main-thread work returns early.
                    _isDisposed = true;
                    UnsubscribeMapObjectProviderRegistered();
                    UnsubscribeMapObjects();
                    IsMapLoaded = false;
                    // Called before the map service is unsubscribed, as the existing comment
                    // requires; it also cancels queries and the view observer.
                    UnsubscribeMapEngine();     //Must be called before unsubscribing to _mapService.SelectedLocatableObjectChanged

                    UnsubscribeFromRoleConnectionStateChanges();

                    // In preview the map control is left to the owner; otherwise it is released.
                    if (!PreviewMode && _mapService is IMapControlOwner mapControlOwner)
                        mapControlOwner.SetMapControl(null);

                    UnsubscribeMapService();
                    UnsubscribeEvents();
                    // Providers are detached and cleared without waiting; failures are only
                    // logged.
                    UnhookMapObjectProvidersAsync().FireAndForget();

                    UnsubscribeDrawer();
                    _externalModuleActionService.ExternalModuleActionsInitOrAdded -= ExternalModuleActionServiceOnModuleActionAdded;
                    ((IDisposable)_externalModuleActionService).Dispose();

                    // Each external action item is disposed before the set is emptied.
                    foreach (var externalModuleActionItem in ExternalModuleActions)
                    {
                        ((IDisposable)externalModuleActionItem).Dispose();
                    }

                    ExternalModuleActions.Clear();
                }
            }
            finally
            {
                // The base teardown runs even if cleanup throws.
                base.Destroy(destroying);
            }
        }

        #endregion
    }
}
