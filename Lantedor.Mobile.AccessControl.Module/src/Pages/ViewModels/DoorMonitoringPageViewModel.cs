namespace Lantedor.Mobile.AccessControl.Pages.ViewModels
{
    using Lantedor.Mobile.UI.Behaviors;
    using ScrollToRequestedEventArgs = Lantedor.Mobile.UI.Behaviors.ScrollToRequestedEventArgs;

    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections.ObjectModel;
    using System.Timers;
    using System.Text;
    using System.Linq;

    using Microsoft.Extensions.Logging;
    using Microsoft.Maui.Controls;

    using Lantedor.Resources;
    using Keys = Lantedor.Resources.ResourcesKeys;
    using Lantedor.Mobile.Core.Mvvm;
    using Lantedor.Mobile.Core.Events;
    using Lantedor.Mobile.Core.Services;
    using Lantedor.Mobile.Core.Commands;
    using Lantedor.Mobile.Core.Navigation;
    using Lantedor.Mobile.Interfaces.Services;
    using Lantedor.Mobile.AccessControl.Components.Data;
    using Lantedor.Mobile.Core.Services.Commands;
    using Lantedor.Sdk.Rest.Client.Client;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Lantedor.Sdk.Rest.Client.Client.Args;
    using Lantedor.Sdk.Rest.Client.Client.Event;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;

    public class DoorMonitoringPageViewModel : PageViewModelBase, IScrollable
    {
        #region Variables section (fields + properties)

        /// <summary>
        /// Security Center Client.
        /// </summary>
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

        /// <summary>
        /// Error Toast Messages.
        /// </summary>
        private readonly IToastMessageService _toastMessageService;

        /// <summary>
        /// Device feedback service to vibrate when the door is forced.
        /// </summary>
        private readonly IDeviceFeedbackService _deviceFeedbackService;

        /// <summary>
        /// App life cycle event.
        /// </summary>
        private readonly AppLifeCycleEvent _appLifeCycleEvent;

        /// <summary>
        /// Config service.
        /// </summary>
        private readonly ICloudConfigService _cloudConfigService;

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Thread Service to run on UI Thread.
        /// </summary>
        private readonly IThreadService _threadService;

        /// <summary>
        /// The OS of the phone the app is running on.
        /// </summary>
        private readonly DeviceOS _deviceOS;

        /// <summary>
        /// Configuration key of the event types to exclude.
        /// </summary>
        private const string DoorMonitoringEventsToExcludeKey = "door-monitoring-events-to-exclude";

        /// <summary>
        /// Number of events to pass before leaving the "Live" mode.
        /// </summary>
        internal const int NumEventsToPassBeforeLeavingIsLive = 1;

        /// <summary>
        /// Maximum number of events kept in the list.
        /// </summary>
        internal const int MaxNumberEventsInList = 30;

        /// <summary>
        /// Event types that are not shown in the list.
        /// </summary>
        internal static string[] EventsTypesToExclude = new[] { "DoorEntryDetected", "DoorEntryAssumed", "CardholderEntryAssumed", "DoorNoEntryDetected" };

        /// <summary>
        /// The monitored door entity.
        /// </summary>
        private IDoorEntity? _door;

        /// <summary>
        /// The task to monitor for new changes in the cache.
        /// </summary>
        private IEntityCacheTask? _entityCache;

        /// <summary>
        /// The filter ID for subscribing to new events.
        /// </summary>
        private Guid _filterId;

        /// <summary>
        /// Whether there is a recent access event that should be obsure the no activity placeholder UI.
        /// </summary>
        private bool _hasARecentAccessEvent;

        /// <summary>
        /// Whether or not the user is still scrolling to the left.
        /// </summary>
        private bool _stillScrollingToTheLeft;

        private string? _doorName;

        private bool _canUnlock;

        private bool _isLocked;

        private bool _isOpened;

        private ObservableCollection<DoorMonitoringAccessEvent> _accessEventList;

        private DoorMonitoringAccessEvent? _primaryAccessEvent;

        private DoorMonitoringAccessEvent? _selectedAccessEvent;

        private bool _isScheduleOverridden;

        private bool _isInMaintenanceMode;

        /// <summary>
        /// Are we currently "Live".
        /// </summary>
        private bool _isLive = true;

        /// <summary>
        /// Timer elapsing one minute after the last access event.
        /// </summary>
        private System.Timers.Timer? _oneMinuteTimer = new System.Timers.Timer(60000);

        /// <summary>
        /// Semaphore to lock the change in access event.
        /// </summary>
        private SemaphoreSlim? _semaphore = new SemaphoreSlim(1, 1);

        public event EventHandler<ScrollToRequestedEventArgs>? ScrollToRequested;

        /// <summary>
        /// Gets or sets the name of the door.
        /// </summary>
        public string DoorName
        {
            get => _doorName;
            set => SetProperty(ref _doorName, value);
        }

        /// <summary>
        /// Gets or sets whether or not the door can be unlocked.
        /// </summary>
        public bool CanUnlock
        {
            get => _canUnlock;
            set => SetProperty(ref _canUnlock, value);
        }

        /// <summary>
        /// Gets or sets whether or not the door is locked.
        /// </summary>
        public bool IsLocked
        {
            get => _isLocked;
            // LockStatus depends on this value, so its binding is refreshed too.
            set => SetProperty(ref _isLocked, value, () => RaisePropertyChanged(nameof(LockStatus)));
        }

        /// <summary>
        /// Gets or sets whether or not the door is opened.
        /// </summary>
        public bool IsOpened
        {
            get => _isOpened;
            set => SetProperty(ref _isOpened, value, () => RaisePropertyChanged(nameof(OpenStatus)));
        }

        /// <summary>
        /// Gets or sets whether or not we are currently "Live".
        /// </summary>
        public bool IsLive
        {
            get => _isLive;
            set => SetProperty(ref _isLive, value);
        }

        /// <summary>
        /// Gets or sets the access events list.
        /// </summary>
        public ObservableCollection<DoorMonitoringAccessEvent> AccessEventList
        {
            get => _accessEventList;
            set => SetProperty(ref _accessEventList, value);
        }

        /// <summary>
        /// Gets or sets the primary access event.
        /// </summary>
        public DoorMonitoringAccessEvent PrimaryAccessEvent
        {
            get => _primaryAccessEvent;
            set => SetProperty(ref _primaryAccessEvent, value);
        }

        /// <summary>
        /// Gets or sets the currently selected event.
        /// </summary>
        public DoorMonitoringAccessEvent SelectedAccessEvent
        {
            get => _selectedAccessEvent;
            set => SetProperty(ref _selectedAccessEvent, value, OnSelectedAccessEventChanged);
        }

        /// <summary>
        /// Gets whether or not the door is locked.
        /// </summary>
        public string LockStatus
        {
            get
            {
                var builder = new StringBuilder();
                if (IsScheduleOverridden)
                {
                    // The overridden text always reads as unlocked, whatever IsLocked holds.
                    builder.AppendFormat(" {0} {1}", ResourcesProvider.GetString(Keys.STR_UNLOCKED), ResourcesProvider.GetString(Keys.STE_LABEL_DOOR_OVERRIDDEN));
                }
                else
                {
                    builder.Append(IsLocked ? ResourcesProvider.GetString(Keys.STR_LOCKED) : ResourcesProvider.GetString(Keys.STR_UNLOCKED));
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Gets whether or not the door is opened.
        /// </summary>
        public string OpenStatus => _isOpened ? ResourcesProvider.GetString(Keys.STR_OPENED) : ResourcesProvider.GetString(Keys.STR_CLOSED);

        /// <summary>
        /// Gets or sets if the the door is override by schedule.
        /// </summary>
        public bool IsScheduleOverridden
        {
            get => _isScheduleOverridden;
            set => SetProperty(ref _isScheduleOverridden, value, () => RaisePropertyChanged(nameof(LockStatus)));
        }

        /// <summary>
        /// Gets or sets if the door is in maintenance mode.
        /// </summary>
        public bool IsInMaintenanceMode
        {
            get => _isInMaintenanceMode;
            // IsInMaintenanceMode is not used in LockStatus. The extra notification only refreshes
            // the same text.
            set => SetProperty(ref _isInMaintenanceMode, value, () => RaisePropertyChanged(nameof(LockStatus)));
        }

        /// <summary>
        /// Gets the command for tapping on the button on the top right corner.
        /// </summary>
        public IAsyncCommand DoneCommand { get; }

        /// <summary>
        /// Gets the command for request a door unlock.
        /// </summary>
        public IAsyncCommand UnlockCommand { get; }

        /// <summary>
        /// Gets the command for request to switch back to "Live" mode.
        /// </summary>
        public IActionCommand LiveRequestedCommand { get; }

        /// <summary>
        /// Gets the command for requesting to scroll to the latest (or earliest) position.
        /// </summary>
        public IActionCommand<ItemsViewScrolledEventArgs> ScrollRequestedCommand { get; }

        /// <summary>
        /// Gets the command for when a icon from an event has been tapped.
        /// </summary>
        public IActionCommand<DoorMonitoringAccessEvent> IconTappedCommand { get; }

        /// <summary>
        /// The number of placeholder events in the list.
        /// </summary>
        internal int _numberofPlaceholderEvents = 15;

        #endregion variables section (fields + properties)

        /// <summary>
        /// Constructor of this view Model.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="workspaceSecurityCenterClient">Client to listen to events.</param>
        /// <param name="toastMessageService">Toast message service</param>
        /// <param name="logger">The logger</param>
        /// <param name="deviceInfoService">Device info service</param>
        /// <param name="deviceFeedbackService">Device feedback service</param>
        /// <param name="appLifeCycleEvent">App life cycle event</param>
        /// <param name="cloudConfigService">cloud config</param>
        /// <param name="threadService">Thread service.</param>
        /// <param name="commandBuilder">Command builder.</param>
        public DoorMonitoringPageViewModel(
            INavigationService navigationService,
            IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            IToastMessageService toastMessageService,
            ILogger logger,
            IDeviceInfoService deviceInfoService,
            IDeviceFeedbackService deviceFeedbackService,
            AppLifeCycleEvent appLifeCycleEvent,
            ICloudConfigService cloudConfigService,
            IThreadService threadService,
            ICommandBuilder commandBuilder)
            : base(navigationService, commandBuilder)
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _toastMessageService = toastMessageService;
            _deviceFeedbackService = deviceFeedbackService;
            _appLifeCycleEvent = appLifeCycleEvent;
            _cloudConfigService = cloudConfigService;
            _logger = logger;
            _threadService = threadService;

            DoneCommand = CreateCommandThatObserveAndChangeIsBusy(OnDoneCommandExecute);
            UnlockCommand = commandBuilder
                .ThatObservesProperty(() => CanUnlock)
                .ThatObservesProperty(() => IsBusy)
                .Build(OnUnlockCommandExecuteAsync, OnUnlockCommandCanExecute);
            LiveRequestedCommand = commandBuilder.Build(OnLiveRequestedCommandExecute);
            ScrollRequestedCommand = commandBuilder.Build<ItemsViewScrolledEventArgs>(OnScrollRequestedCommandExecute);
            IconTappedCommand = commandBuilder.Build<DoorMonitoringAccessEvent>(OnIconTappedCommandExecute);

            _workspaceSecurityCenterClient.Connected += OnWorkspaceSecurityCenterClientConnected;
            _workspaceSecurityCenterClient.Disconnected += OnWorkspaceSecurityCenterClientDisconnected;
            _oneMinuteTimer.Elapsed += OnOneMinuteSinceLastAccessEvent;

            _deviceOS = deviceInfoService.DeviceOS;
            _accessEventList = InitializeAccessList();
        }

        #region WSC_eventhandlersection

        /// <summary>
        /// When the workspace security center client disconnects.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Lantedor.Mobile.Interfaces.Services.DisconnectedEventArgs"/> instance containing the event data.</param>
        private async void OnWorkspaceSecurityCenterClientDisconnected(object sender, DisconnectedEventArgs e)
        {
            // async void: exceptions thrown here are not observed by the client raising the event.
            await UnsubscribeDoorEventsAsync();
        }

        /// <summary>
        /// When the workspace security center client reconnects.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ConnectedEventArgs"/> instance containing the event data.</param>
        private async void OnWorkspaceSecurityCenterClientConnected(object sender, ConnectedEventArgs e)
        {
            // On reconnect only the event filter is recreated. The entity cache monitor is left as
            // it is.
            await SubscribeDoorEventsAsync();
        }

        #endregion WSC_eventhandlersection

        protected override void Destroy(bool destroying)
        {
            // If the semaphore is currently held, it is released before disposal so a pending Wait
            // is not left blocked on a semaphore that is about to be disposed.
            if (_semaphore?.CurrentCount == 0)
            {
                _semaphore?.Release();
            }

            _semaphore?.Dispose();
            // Nulling the field makes every later ?. use a no-op instead of touching a disposed
            // object.
            _semaphore = null;

            if (_oneMinuteTimer is not null)
            {
                // The handler is detached before disposal so an Elapsed already queued does not
                // run against this view model after it is torn down.
                _oneMinuteTimer.Elapsed -= OnOneMinuteSinceLastAccessEvent;
                _oneMinuteTimer.Dispose();
                _oneMinuteTimer = null;
            }

            _appLifeCycleEvent.Unsubscribe();

            if (destroying)
            {
                // This is not awaited, and failures are only logged, so Destroy completes at once.
                UnsubscribeFromSecurityCenterClientAsync().OnException((ex) => _logger.LogError(ex, "Error while unsubscribing access entities"));

                // The connection handlers are detached only when destroying, so a non-destroying
                // call still resubscribes on reconnect.
                _workspaceSecurityCenterClient.Connected -= OnWorkspaceSecurityCenterClientConnected;
                _workspaceSecurityCenterClient.Disconnected -= OnWorkspaceSecurityCenterClientDisconnected;
            }

            base.Destroy(destroying);
        }

        /// <inheritdoc />
        public override async Task InitializeAsync(NavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            // This subscription is undone in Destroy through _appLifeCycleEvent.Unsubscribe.
            _appLifeCycleEvent.Subscribe(OnAppLifeCycleEvent);

            var doorMonitoringParameters = parameters as DoorMonitoringParameters;
            if (doorMonitoringParameters is not null)
            {
                _door = doorMonitoringParameters.Door;
            }

            if (_door is not null)
            {
                DoorName = _door.Name;
                IsInMaintenanceMode = _door.MaintenanceModeActive;
                // Overriding the schedule takes precedence over IsLocked in LockStatus.
                IsScheduleOverridden = await GetIsScheduleOverridden(_door);
                IsLocked = _door.IsLocked;
                IsOpened = _door.DoorOpened;

                var executionContext = await _door.GetEntityPrivilegesAsync();
                var unlockGuid=  new Guid("{6c5daa2a-f973-4f02-91bd-629e01423d00}");
                // Unlock is offered only when the door's privilege list for the current user
                // contains this specific privilege Guid. UnlockCommand observes CanUnlock, so the
                // button updates when this is set.
                CanUnlock = executionContext.Contains(unlockGuid);
            }

            // This runs even when no door was passed. The subscribe methods then log an error and
            // return.
            await SubscribeToSecurityCenterClientAsync();

            // A null array from the config is treated like a missing key, and only the default
            // exclusions apply.
            if (_cloudConfigService.TryGetConfig(DoorMonitoringEventsToExcludeKey, out string[]? eventsToExclude) &&
                eventsToExclude != null)
            {
                // EventsTypesToExclude is static, so configured types are added for every later
                // instance as well. Union removes duplicates, so repeated initializations do not
                // grow the array.
                EventsTypesToExclude = EventsTypesToExclude.Union(eventsToExclude).ToArray();
            }
            else
            {
                _logger.LogInformation("Configuration with key {DoorMonitoringEventsToExcludeKey} was not found. Default values were used", DoorMonitoringEventsToExcludeKey);
            }
        }

        #region Scrolling-related functions

        /// <summary>
        /// Scroll back to the top so that users can see the latest events.
        /// </summary>
        private void RaiseScrollToTop()
        {
            ScrollToRequestedEventArgs scrollToRequestedEventArgs = new ScrollToRequestedEventArgs(0);
            _threadService.InvokeOnMainThreadAsync(() =>
            {
                // The scroll is posted to the main thread and may run after the page is torn down,
                // so it is dropped in that case.
                if (IsDestroyed)
                {
                    return;
                }

                ScrollToRequested?.Invoke(this, scrollToRequestedEventArgs);
            }).FireAndForget();
        }

        /// <summary>
        /// Handle the scroll command, and toggle live off if we are not at the top of the list.
        /// </summary>
        /// <param name="arg">Item Scrolled Event Args.</param>
        private void OnScrollRequestedCommandExecute(ItemsViewScrolledEventArgs arg)
        {
            // Due to a bug with RTL and RecyclerView, the FirstVisibleItemIndex is often invalid when scrolling to the past with RecyclerView orientation = true.
            // We found a workaround with the device with the help of change in movement delta
            if (_deviceOS == DeviceOS.Android)
            {
                if (!_stillScrollingToTheLeft)
                {
                    // Looking at data X -> turning live off
                    if (arg is not null && arg.FirstVisibleItemIndex > 1 && arg.HorizontalDelta > 0 && IsLive)
                    {
                        IsLive = false;
                    }
                }
                else
                {
                    // HorizontalDelta should go to negative -> the user reach the end of the list to the right and has bounced
                    if (arg.HorizontalDelta < 0)
                    {
                        _stillScrollingToTheLeft = false;
                    }
                }
            }
            else
            {
                if (arg is not null && arg.FirstVisibleItemIndex > 1 && arg.HorizontalDelta < 0 && IsLive)
                {
                    IsLive = false;
                }
            }
        }

        #endregion Scrolling-related functions

        /// <summary>
        /// Receiving an event from the security center client.
        /// </summary>
        private async void OnEventReceived(
            object sender,
            EventReceivedArgs e)
        {
            EventBase? accessEvent = e.Event;

            // Only events whose source is an access point or a door are handled. A null event
            // fails this pattern as well and is ignored.
            if (accessEvent?.SourceEntityType is not ("AccessPoints" or "Doors"))
            {
                return;
            }

            // The exclusion list is checked before any cardholder lookup, so excluded types cost
            // no extra server requests.
            if (EventsTypesToExclude.Contains(accessEvent.EventType))
            {
                _logger.LogInformation("Door monitoring event of type " + accessEvent.EventType + " was ignored.");
                return;
            }

            try
            {
                var cardholderGuid = await GetCardholderGuidAsync(accessEvent);
                // Events that cannot be tied to a person (no usable cardholder or credential field)
                // are not shown.
                if (cardholderGuid == null)
                {
                    return;
                }

                var accessTime = accessEvent.Timestamp;
                // If the id matches neither a cardholder nor a visitor, the event is still shown, with
                // the "unknown" name, no picture and an empty id.
                var name = ResourcesProvider.GetString(Keys.STR_UNKNOWN);
                var pictureData = String.Empty;
                Guid id = Guid.Empty;

                var cardholderEntity = await GetCardholderFromEventAsync(cardholderGuid.Value);
                if (cardholderEntity is not null)
                {
                    if (cardholderEntity.HasPicture)
                    {
                        ICardholderPicture picture = await cardholderEntity.GetPictureAsync();
                        pictureData = picture.Data;
                    }

                    name = cardholderEntity.FirstName + " " + cardholderEntity.LastName;
                    id = cardholderEntity.Id;
                }
                else
                {
                    // The visitor lookup runs only when the cardholder lookup returns null.
                    var visitorEntity = await GetVisitorFromEventAsync(cardholderGuid.Value);
                    if (visitorEntity is not null)
                    {
                        if (visitorEntity.HasPicture)
                        {
                            IVisitorImage picture = await visitorEntity.GetPictureAsync();
                            pictureData = picture.Data;
                        }

                        name = visitorEntity.FirstName + " " + visitorEntity.LastName;
                        id = visitorEntity.Id;
                    }
                }

                AddAccessEvent(new DoorMonitoringAccessEvent(name, accessEvent.EventType, pictureData, accessTime, id));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while processing door monitoring event of type {eventType}", accessEvent.EventType);
            }
        }

        /// <summary>
        /// Get cardholder guid from an access event, from diferrents field that are optional depending on the event.
        /// </summary>
        private async Task<Guid?> GetCardholderGuidAsync(IEventBase accessEvent)
        {
            // A Cardholder field holding an empty Guid is treated as absent, and the lookup falls
            // through to the credential.
            if (accessEvent.HasField("Cardholder"))
            {
                var cardholderGuid = new Guid(accessEvent.GetField("Cardholder"));
                if (cardholderGuid != Guid.Empty)
                {
                    return cardholderGuid;
                }
            }

            if (accessEvent.HasField("CredentialGuid"))
            {
                var credentialGuid = new Guid(accessEvent.GetField("CredentialGuid"));
                // This fetches only the Cardholder field of the credential. The Guid is built from
                // that field as is.
                var credentialEntity = await _workspaceSecurityCenterClient.GetEntityAsync<ICredentialEntity>(credentialGuid, new[] { "Cardholder" });

                if (credentialEntity is not null)
                {
                    return new Guid(credentialEntity.GetField("Cardholder"));
                }
            }

            return null;
        }

        /// <summary>
        /// Get the cardholderguid from the access event.
        /// </summary>
        private async Task<ICardholderEntity?> GetCardholderFromEventAsync(Guid cardholderGuid)
        {
            // Only the fields used to build the list entry are requested.
            string[] cardholderFields = new[] { "Id", "FirstName", "LastName", "HasPicture" };

            return await _workspaceSecurityCenterClient.GetEntityAsync<ICardholderEntity>(cardholderGuid, cardholderFields);
        }

        /// <summary>
        /// Get the visitor guid from the access event.
        /// </summary>
        private async Task<IVisitorEntity?> GetVisitorFromEventAsync(Guid cardholderGuid)
        {
            // the notion of visitor is "emulated" by cardholder. For the Restsdk, visitor is a different notion, with its own API.
            // We still need to check if maybe the cardholderGUID is in fact a visitor GUID to get a better name/picture.
            string[] visitorFields = new[] { "Id", "FirstName", "LastName", "HasPicture" };

            return await _workspaceSecurityCenterClient.GetEntityAsync<IVisitorEntity>(cardholderGuid, visitorFields);
        }

        /// <summary>
        /// Subscribe to the door events and monitor the door state changes.
        /// </summary>
        private async Task SubscribeToSecurityCenterClientAsync()
        {
            await SubscribeDoorEventsAsync();

            // Any previous cache monitor is disposed before a new one is built, so repeated
            // subscriptions do not leave two monitors raising changes.
            DisposeEntityCacheTask();

            // Arguments 1000 and 10000 are passed to the monitor as given.
            _entityCache = _workspaceSecurityCenterClient.BuildEntityMonitor(1000, 10000);
            if (_entityCache is null || _door is null)
            {
                _logger.LogError("No door monitored, or failed to retrieve entity cache task");
                return;
            }

            // Only these three door fields are watched. The lock override is tracked separately
            // through the relation change below.
            _entityCache.AddEntityTypeMask("Doors", new FieldList(nameof(IDoorEntity.IsLocked), nameof(IDoorEntity.DoorOpened), nameof(IDoorEntity.MaintenanceModeActive)));

            await _entityCache.DetectFieldChangeAsync(() => _door.MaintenanceModeActive, (entity, newValue, _) =>
            {
                // The cached door is refreshed before the property is set, so later reads of _door
                // match the value just shown.
                _door.LoadFrom(entity);
                IsInMaintenanceMode = newValue;
                return Task.CompletedTask;
            });

            await _entityCache.DetectFieldChangeAsync(() => _door.IsLocked, (entity, newValue, _) =>
            {
                _door.LoadFrom(entity);
                IsLocked = newValue;
                return Task.CompletedTask;
            });

            await _entityCache.DetectFieldChangeAsync(() => _door.DoorOpened, (entity, newValue, _) =>
            {
                _door.LoadFrom(entity);
                IsOpened = newValue;
                return Task.CompletedTask;
            });

            await _entityCache.DetectRelationChangeAsync(() => _door.GetAutoUnlockOverrideAsync(), null, (entity, _) =>
            {
                _door.LoadFrom(entity);
                // The override is read again from the refreshed door. ContinueWith assigns
                // IsScheduleOverridden from task.Result after that read.
                return GetIsScheduleOverridden(_door).ContinueWith(task =>
                {
                    IsScheduleOverridden = task.Result;
                });
            });
        }

        private async Task<bool> GetIsScheduleOverridden(IDoorEntity door)
        {
            var autoUnlockOverride = await door.GetAutoUnlockOverrideAsync();
            // No override, or an override that is not unlocking, counts as not overridden.
            return autoUnlockOverride?.IsUnlocking ?? false;
        }

        /// <summary>
        /// Function which subscribe to the event of this door.
        /// </summary>
        private async Task SubscribeDoorEventsAsync()
        {
            if (_door is null)
            {
                _logger.LogError("Cannot subscribe to door events. No door monitored.");
                return;
            }

            var filter = new EventFilter();

            // Events are filtered by the door's access points, not by the door itself. Null
            // entries are skipped.
            var accessPoints = await _door.GetAccessPointsAsync(null);

            foreach (var entity in accessPoints!.Where(entity => entity is not null))
            {
                filter.Entities.Add(entity.Id);
            }

            // Granted access and the denial types below are requested. Everything other than
            // AccessGranted triggers the denial feedback in AddAccessEvent through AccessGranted.
            filter.EventTypes.Add("AccessGranted");
            filter.EventTypes.Add("AccessAbsentSupervisor");
            filter.EventTypes.Add("AccessAntipassbackViolation");
            filter.EventTypes.Add("AccessCardAndPINTimeout");
            filter.EventTypes.Add("AccessDeniedByAccessRule");
            filter.EventTypes.Add("AccessDeniedByMaxOccupancy");
            filter.EventTypes.Add("AccessEscortNotSupported");
            filter.EventTypes.Add("AccessEscortRequired");
            filter.EventTypes.Add("AccessExpiredCredential");
            filter.EventTypes.Add("AccessInactiveCredential");
            filter.EventTypes.Add("AccessInactivePerson");
            filter.EventTypes.Add("AccessInsufficientPrivileges");
            filter.EventTypes.Add("AccessInvalidPin");
            filter.EventTypes.Add("AccessLostCredential");
            filter.EventTypes.Add("AccessNoAccessRuleAssigned");
            filter.EventTypes.Add("AccessOutOfSchedule");
            filter.EventTypes.Add("AccessRefused");
            filter.EventTypes.Add("AccessSecondCardholderRequired");
            filter.EventTypes.Add("AccessStolenCredential");
            filter.EventTypes.Add("AccessUnassignedCredential");
            filter.EventTypes.Add("AccessUnknownCredential");
            filter.EventTypes.Add("AccessValidCardInactivePIN");
            filter.EventTypes.Add("AccessValidCardInvalidPin");
            filter.EventTypes.Add("CardholderAccessRefused");
            filter.EventTypes.Add("CredentialAccessDenied");
            filter.EventTypes.Add("CompanionVisitorDenied");
            filter.EventTypes.Add("Interlock");

            // The filter id is kept so that the same filter can be removed on disconnect or
            // destroy.
            _filterId = await _workspaceSecurityCenterClient.AddFilter(filter);

            // The handler is attached after the filter exists. Each call adds it once more, while
            // unsubscribing removes one attachment.
            _workspaceSecurityCenterClient.EventReceived += OnEventReceived;
        }

        /// <summary>
        /// Unsubscribe to this door event.
        /// </summary>
        private async Task UnsubscribeDoorEventsAsync()
        {
            // The filter is removed only if one was added and the REST client is present.
            // Resetting the id prevents removing it a second time.
            if (_filterId != Guid.Empty && _workspaceSecurityCenterClient.Rest is not null)
            {
                await _workspaceSecurityCenterClient.RemoveFilter(_filterId);
                _filterId = Guid.Empty;
            }

            // The handler is detached even when no filter was removed.
            _workspaceSecurityCenterClient.EventReceived -= OnEventReceived;
        }

        private async Task UnsubscribeFromSecurityCenterClientAsync()
        {
            await UnsubscribeDoorEventsAsync();

            DisposeEntityCacheTask();
        }

        private void DisposeEntityCacheTask()
        {
            _entityCache?.Dispose();
            _entityCache = null;
        }

        /// <summary>
        /// Add an access event to the list of access in the page.
        /// </summary>
        /// <param name="doorMonitoringAccessEvent">The access event.</param>
        private void AddAccessEvent(DoorMonitoringAccessEvent doorMonitoringAccessEvent)
        {
            // Stopping and then starting the timer restarts the full 60-second countdown, so it
            // fires one minute after the latest event rather than the first.
            _oneMinuteTimer?.Stop();
            _oneMinuteTimer?.Start();

            // This is cleared only by the one-minute timer. While it is set, returning to Live
            // shows the newest event as primary instead of the no-activity placeholder.
            _hasARecentAccessEvent = true;

            // The list is capped at MaxNumberEventsInList (30). When it is full, the oldest entry
            // at index 29 is dropped before the insert, so the count stays at 30.
            if (AccessEventList.Count == MaxNumberEventsInList)
            {
                AccessEventList.RemoveAt(MaxNumberEventsInList - 1);
            }

            // The newest event always goes to index 0. The view scrolls to position 0 to show the
            // latest one.
            AccessEventList.Insert(0, doorMonitoringAccessEvent);

            // Placeholders fill the tail of the list, and one is removed for each real event. With
            // 15 placeholders, the 15th real event removes the last one, and from then on this
            // check finds none.
            if (AccessEventList.LastOrDefault() is PlaceholderDoorMonitoringAccessEvent)
            {
                AccessEventList.RemoveAt(AccessEventList.Count - 1);
            }

            // Forced entry detection
            if (!doorMonitoringAccessEvent.AccessGranted)
            {
                try
                {
                    _deviceFeedbackService.Vibrate();
                    _deviceFeedbackService.PlaySystemSound();
                }
                catch (Exception ex)
                {
                    _logger.LogInformation(ex, "Error while trying to vibrate phone or play system sound");
                }

                // A denied access always brings the page back to Live, even if the user was
                // browsing older events, so the denial is shown as the primary event.
                if (!IsLive)
                {
                    LiveRequestedCommand.Execute();
                }
            }

            if (IsLive)
            {
                SetPrimaryAccessEvent(doorMonitoringAccessEvent);
                RaiseScrollToTop();
            }
            else
            {
                // Events that arrive while not Live are marked unread. They are marked read when
                // selected, or when they become the primary event on returning to Live.
                doorMonitoringAccessEvent.IsRead = false;
            }
        }

        /// <summary>
        /// Execute when Done Command is called.
        /// </summary>
        private async Task OnDoneCommandExecute()
        {
            await NavigationService.GoBackAsync();
        }

        /// <summary>
        /// Execute when Live Requested Command is called
        /// </summary>
        private void OnLiveRequestedCommandExecute()
        {
            RaiseScrollToTop();
            SelectedAccessEvent = null;
            IsLive = true;
            // This makes the Android scroll handler ignore the motion caused by the scroll to the
            // top, so that motion does not immediately turn Live off again.
            _stillScrollingToTheLeft = true;
            if (AccessEventList.Count > 0)
            {
                // Within a minute of the last event the newest entry is shown as primary;
                // otherwise primary is cleared. Nothing changes when the list is empty.
                SetPrimaryAccessEvent(_hasARecentAccessEvent ? AccessEventList.First() : null);
            }

            if (PrimaryAccessEvent is not null)
            {
                PrimaryAccessEvent.IsRead = true;
            }
        }

        /// <summary>
        /// When the user select another access event.
        /// </summary>
        private void OnSelectedAccessEventChanged()
        {
            // Placeholders cannot be selected. The selection is reset and neither the primary
            // event nor Live is touched.
            if (SelectedAccessEvent is PlaceholderDoorMonitoringAccessEvent)
            {
                SelectedAccessEvent = null;
                return;
            }

            SetPrimaryAccessEvent(SelectedAccessEvent);
            if (SelectedAccessEvent is not null)
            {
                SelectedAccessEvent.IsRead = true;
            }

            // Selecting any real event leaves Live mode, so new events arrive as unread instead of
            // replacing the selection.
            IsLive = false;
        }

        /// <summary>
        /// Execute when Unlock Command is called.
        /// </summary>
        private async Task OnUnlockCommandExecuteAsync()
        {
            try
            {
                if (_door is not null)
                {
                    await _door.UnlockAsync();
                    _logger.LogInformation("Door unlocked: {doorName}, ({doorId})", _door.Name, _door.Id);
                }
            }
            catch (Exception ex)
            {
                _logger.LogInformation(ex, "Error while trying to unlock door {doorName}, ({doorId})", _door?.Name, _door?.Id);
                // Unlock failures are logged and shown as a toast and are not rethrown, so the
                // command always completes.
                _toastMessageService.DisplayLongToast(ResourcesProvider.GetString(Keys.STR_ERROR_APPLY_CHANGES));
            }
        }

        private bool OnUnlockCommandCanExecute()
        {
            // Unlock is disabled while any busy command runs, including the unlock itself.
            return CanUnlock && !IsBusy;
        }

        private void OnOneMinuteSinceLastAccessEvent(object? sender, ElapsedEventArgs args)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread. Primary is cleared only
            // when the user has not selected an event, so a selection stays on screen.
            _hasARecentAccessEvent = false;
            if (SelectedAccessEvent is null)
            {
                SetPrimaryAccessEvent(null);
            }
        }

        #region Semaphor

        /// <summary>
        /// Set the primary access event
        /// This function is thread safe.
        /// </summary>
        /// <param name="accessEvent">The primary access event</param>
        private void SetPrimaryAccessEvent(DoorMonitoringAccessEvent? accessEvent)
        {
            // The semaphore serializes calls from the timer thread and from event handlers. Once
            // Destroy has set it to null, the ?. calls skip locking and the property is still
            // assigned.
            _semaphore?.Wait();
            PrimaryAccessEvent = accessEvent;
            // This is raised explicitly so bindings refresh even when the same instance is
            // assigned again.
            this.RaisePropertyChanged(nameof(PrimaryAccessEvent));
            _semaphore?.Release();
        }

        #endregion Semaphor

        private void OnIconTappedCommandExecute(DoorMonitoringAccessEvent eventTappedOn)
        {
            SelectedAccessEvent = eventTappedOn;
        }

        /// <summary>
        /// Callback for app life cycle.
        /// </summary>
        private void OnAppLifeCycleEvent(AppLifeCycleStep appLifeCycleStep)
        {
            if (appLifeCycleStep == AppLifeCycleStep.Sleep)
            {
                OnSleep();
            }
        }

        /// <summary>
        /// Callback for when the app goes to background
        /// </summary>
        private void OnSleep()
        {
            // Leaving Live while in the background means events received meanwhile are marked
            // unread for when the user returns.
            if(IsLive)
            {
                IsLive = false;
            }
        }

        /// <summary>
        /// Initialize the list of AccessEvent with placeholder events.
        /// </summary>
        private ObservableCollection<DoorMonitoringAccessEvent> InitializeAccessList()
        {
            var placeholderlist = new ObservableCollection<DoorMonitoringAccessEvent>();
            // _numberofPlaceholderEvents (15) is read while the constructor runs, so changing it
            // later does not affect this list.
            for (var i = 0; i < _numberofPlaceholderEvents; i++)
            {
                placeholderlist.Add(new PlaceholderDoorMonitoringAccessEvent());
            }

            return placeholderlist;
        }
    }
}
