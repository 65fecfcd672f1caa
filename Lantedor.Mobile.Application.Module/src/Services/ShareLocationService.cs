/*
 * Keeps sending the device's position to Security Center while the persisted
 * ShareLocationToSecurityCenterEnabled setting is on. Startup through
 * InitializeLocationSharingAsync, a change to that setting, an app resume, a change in system
 * geolocation state and a position error each lead to a permission and geolocation check. The
 * result of that check sets IsSharingLocation, which adds this object to the geolocation service
 * as a listener or removes it. Each reported position goes to ICachedMobileApplication, and each
 * accepted update triggers a debouncer that runs UpdatePositionToServerAsync. That method sends
 * the cached application through the logged-on client or, after an inactivity disconnect, through
 * a token-authenticated offline push. When a check fails, the setting is switched off and
 * _sharingStoppedBySystem is raised, so a later resume or geolocation change can turn sharing back
 * on.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.SecurityCenterClient;
using Microsoft.Extensions.Logging;
using ILogonService = Lantedor.Mobile.Interfaces.Services.ILogonService;
using GeolocationError = Lantedor.Mobile.Geolocation.GeolocationError;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// When Share the Location is enabled, the ShareLocationService will start attempting to connect to Security Center.
///   Needed permissions will be ask first, if not already granted... usually at the position validation phase... and
///   then we will start trying to share our location ... every time we move (dependent on Advanced Settings).
///   Each time a new position is receive from the listener, it is enqued (UpdateTrackingData()), we then ask the
///   ICachedMobileApplication to update its position.
/// </summary>
internal sealed partial class ShareLocationService : IShareLocationService, IGeolocationListener
{
    private readonly Permission _permissionLocationToRequest = Permission.Location;
    /// <summary>
    /// Once true, IsLocationPermissionGranted only reads the permission status instead of
    /// requesting it, so this instance asks the operating system at most once.
    /// </summary>
    private bool LocationPermissionRequested;
    private readonly Debouncer _positionDebouncer;
    /// <summary>
    /// Minimum time between reported positions, given to the geolocation service as
    /// MinimumTimeBeforeUpdateInMS; it starts at the advanced-setting default and is replaced by
    /// the role value each time the client connects while sharing is enabled.
    /// </summary>
    private TimeSpan _trackingRefreshDelay = TimeSpan.FromSeconds(AdvancedSettingDefinitions.TrackingRefreshDelayInSeconds.DefaultValue);
    /// <summary>
    /// Shortest interval given to the position debouncer: 2 s, passed as 2000 ms.
    /// </summary>
    private readonly TimeSpan _trackingMinimumRefreshDelay = TimeSpan.FromSeconds(2);
    /// <summary>
    /// Distance threshold read by the geolocation service; it starts at the advanced-setting
    /// default and is replaced by the role value on connect.
    /// </summary>
    public int MinimumDistanceBeforeUpdateInMeters { get; private set; } = AdvancedSettingDefinitions.TrackingRefreshMinDistanceInMeters.DefaultValue;

    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly IGeolocationService _geolocationService;
    private readonly IPermissionsService _permissionService;
    private readonly IPageDialogService _pageDialogService;
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly ILogonService _logonService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly ICachedMobileApplication _cachedMobileApplication;
    private readonly IMobileDeviceRegistrationService _mobileDeviceRegistrationService;
    private readonly ISignInInfoTokenService _signInInfoTokenService;
    private readonly IRoleFeatureService _roleFeatureService;
    private readonly IThreadService _threadService;
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly ILogger _logger;
    /// <summary>
    /// Guards InitializeLocationSharingAsync so that its body, including the
    /// GeolocationEnabledChanged subscription, runs only once.
    /// </summary>
    private bool _isInitialize;
    private bool _isSharingLocation;
    /// <summary>
    /// True when the service, not the user, turned the setting off because sharing could not run;
    /// UpdateLocationSharingRunningStateAsync uses it to turn sharing back on once conditions
    /// allow, and any change to the setting made through persisted settings clears it first.
    /// </summary>
    private bool _sharingStoppedBySystem;

    /// <inheritdoc/>
    public event EventHandler<bool> SharingStarted;

    /// <summary>
    /// Backed directly by the persisted application settings, whose PropertyChanged event is
    /// handled by ApplicationPersistentSettingsOnPropertyChanged.
    /// </summary>
    private bool ShareLocationToSecurityCenterEnabled
    {
        get => _applicationPersistentSettings.ShareLocationToSecurityCenterEnabled;
        set => _applicationPersistentSettings.ShareLocationToSecurityCenterEnabled = value;
    }

    /// <inheritdoc/>
    public Action<DeviceGeolocation> OnPositionUpdated => OnCurrentPositionChanged;

    /// <inheritdoc/>
    public int MinimumTimeBeforeUpdateInMS => (int)_trackingRefreshDelay.TotalMilliseconds;

    /// <inheritdoc/>
    public bool NeedHeading => false;

    /// <summary>
    /// Single switch for tracking: listener and PositionError subscriptions change only on a real
    /// transition, so assigning true twice never adds the listener twice.
    /// </summary>
    internal bool IsSharingLocation
    {
        get => _isSharingLocation;
        private set
        {
            if (_isSharingLocation != value)
            {
                _isSharingLocation = value;
                if (_isSharingLocation)
                {
                    _logger.LogDebug("Start tracking mobile device");
                    _geolocationService.AddListener(this);
                    _geolocationService.PositionError += OnCurrentPositionError;
                }
                else
                {
                    _logger.LogDebug("Stop tracking mobile device");
                    _geolocationService.RemoveListener(this);
                    _geolocationService.PositionError -= OnCurrentPositionError;
                }
            }

            // Raised on every assignment, even when the value is unchanged, so subscribers see the
            // outcome of each check.
            SharingStarted?.Invoke(this, value);
        }
    }

    public ShareLocationService(
        IGeolocationService geolocationService,
        IPermissionsService permissionService,
        IPageDialogService pageDialogService,
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        ISignInHistoryService signInHistory,
        ILogonService logonService,
        ICachedMobileApplication cachedMobileApplication,
        AppLifeCycleEvent appLifeCycleEvent,
        IApplicationPersistentSettings applicationPersistentSettings,
        IMobileDeviceRegistrationService mobileDeviceRegistrationService,
        ISignInInfoTokenService signInInfoTokenService,
        IRoleFeatureService roleFeatureService,
        IRoleAdvancedSettingsService roleAdvancedSettingsService,
        ILogger<ShareLocationService> logger,
        IThreadService threadService)
    {
        _geolocationService = geolocationService;
        _permissionService = permissionService;
        _pageDialogService = pageDialogService;
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _signInHistoryService = signInHistory;
        _logonService = logonService;
        _applicationPersistentSettings = applicationPersistentSettings;
        _cachedMobileApplication = cachedMobileApplication;
        _mobileDeviceRegistrationService = mobileDeviceRegistrationService;
        _signInInfoTokenService = signInInfoTokenService;
        _roleFeatureService = roleFeatureService;
        _threadService = threadService;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _logger = logger;

        _workspaceSecurityCenterClient.Connected += OnWorkspaceSecurityCenterClientConnected;

        // Coalesces position pushes: each accepted position triggers the debouncer, which starts
        // UpdatePositionToServerAsync without awaiting it; its two interval arguments are 2000 ms
        // and 10000 ms.
        _positionDebouncer = new Debouncer(false, () => UpdatePositionToServerAsync().FireAndForget(),
            (int)_trackingMinimumRefreshDelay.TotalMilliseconds,
            (int)TimeSpan.FromSeconds(10).TotalMilliseconds);

        // Resume and settings changes are wired here, while GeolocationEnabledChanged is only
        // subscribed in InitializeLocationSharingAsync.
        appLifeCycleEvent.Subscribe(OnAppResumed);
        applicationPersistentSettings.PropertyChanged += ApplicationPersistentSettingsOnPropertyChanged;
    }

    /// <inheritdoc/>
    public async Task InitializeLocationSharingAsync()
    {
        if (_isInitialize)
        {
            return;
        }

        // Set before any work, so a later call returns at once even if the checks below throw.
        _isInitialize = true;

        try
        {
            // When the geolocation service is off, we cannot start a geolocation sharing.
            if (!_geolocationService.IsEnabled)
            {
                // Only logged: the setting check below still runs, and its own geolocation check
                // decides whether sharing starts.
                _logger.LogInformation(
                    "Geolocation is not enabled, please make sure you have permission for this app and that our global settings for location is ON.");
            }

            if (ShareLocationToSecurityCenterEnabled)
            {
                // Runs on the main thread because the check may show permission prompts and
                // alerts; passing false means no redirect to settings, so on a first run the
                // permission request carries the rationale.
                await _threadService.InvokeOnMainThreadAsync(async () =>
                {
                    await ValidateChangeToShareLocationToSecurityCenterEnabledAsync(false);
                });
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(
                ex,
                "Unable to start tracking on start. Geolocation is not enabled, please make sure you have permission for this app and that our global settings for location is ON.");
        }

        // Subscribed after the startup check, even when it threw, so later geolocation toggles
        // still re-evaluate sharing.
        _geolocationService.GeolocationEnabledChanged += OnGeolocationEnabledChanged;
    }

    private void ApplicationPersistentSettingsOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        // A change of the setting clears the system-stopped flag and revalidates with redirect on,
        // so a denied permission leads to the settings prompt rather than a fresh request.
        if (args.PropertyName == nameof(ApplicationPersistentSettings.ShareLocationToSecurityCenterEnabled))
        {
            _sharingStoppedBySystem = false;
            ValidateChangeToShareLocationToSecurityCenterEnabledAsync(true)
                .OnException(exception => _logger.LogError(exception, $"ShareLocationToSecurityCenterEnabled property change Failed"))
                .FireAndForget();
        }
    }

    /// <summary>
    /// When the setting is on, checks permission and geolocation, then either starts sharing or
    /// switches the setting back off and marks the stop as made by the system; when it is off,
    /// stops sharing and resets the cached position.
    /// </summary>
    private async Task ValidateChangeToShareLocationToSecurityCenterEnabledAsync(bool redirectUserToSettingsWhenLocationPermissionNotGranted)
    {
        if (ShareLocationToSecurityCenterEnabled)
        {
            // This is how we can ask the Operating System about the Permission state for the Location
            //  and geolocation service state.
            var canShareLocation = false;
            try
            {
                // Any exception here leaves canShareLocation false, so it is handled the same way
                // as a failed check.
                canShareLocation = await CheckIfPermissionsAndGeolocationAreAvailableAsync(redirectUserToSettingsWhenLocationPermissionNotGranted);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while looking permission in ApplicationPersistentSettingsOnPropertyChanged");
            }

            // If we cannot start sharing, then we need to turn off ShareLocationToSecurityCenterEnabled.
            if (!canShareLocation)
            {
                ShareLocationToSecurityCenterEnabled = false;
                _sharingStoppedBySystem = true;
            }

            // On success this adds the listener; on failure it still raises SharingStarted with
            // false.
            IsSharingLocation = canShareLocation;
        }
        else
        {
            if (IsSharingLocation)
            {
                // Passing true resets the cached position to DeviceGeolocation.Default, so the
                // last real position does not remain after the user turns sharing off.
                InternalStopSharing(true);
            }
        }
    }

    private async Task InternalStartSharingAsync()
    {
        // Uses no settings redirect, so on failure this path never opens the permission settings
        // prompt.
        IsSharingLocation = await CheckIfPermissionsAndGeolocationAreAvailableAsync(false);
    }

    private async Task<bool> CheckIfPermissionsAndGeolocationAreAvailableAsync(bool redirectUserToSettingsWhenLocationPermissionNotGranted)
    {
        // The rationale is attached only when not redirecting and no request has been made yet.
        // Example: at startup, redirect false and no prior request gives true; a later toggle of
        // the setting passes redirect true, which gives false, and a denial then opens the
        // settings prompt.
        if (!await IsLocationPermissionGranted(!redirectUserToSettingsWhenLocationPermissionNotGranted && !LocationPermissionRequested))
        {
            if (redirectUserToSettingsWhenLocationPermissionNotGranted)
            {
                await _permissionService.AskToGoToPermissionSettingsAsync(_permissionLocationToRequest,
                    ResourcesProvider.GetString("STE_MESSAGE_INFO_SHARE_LOCATION_PERMISSION_RATIONALE"));
            }

            return false;
        }

        // Availability of the feature is checked before whether it is turned on, and each case
        // shows its own alert text.
        if (!_geolocationService.IsAvailable)
        {
            await _pageDialogService.DisplayAlertAsync(
                ResourcesProvider.GetString("STR_ERROR_ENABLE_TRACKING"),
                ResourcesProvider.GetString("STR_ERROR_FEATUREUNAVAILABLE"),
                ResourcesProvider.GetString("STR_OK"));
            return false;
        }

        // Unlike the unavailable case, this path raises SharingStarted with false itself, and the
        // caller's later assignment to IsSharingLocation raises it again.
        if (!_geolocationService.IsEnabled)
        {
            // Geolocation cannot be retrieved since it's not enabled on system
            await _pageDialogService.DisplayAlertAsync(
                ResourcesProvider.GetString("STR_ERROR_ENABLE_TRACKING"),
                ResourcesProvider.GetString("STR_ERROR_FEATUREDISABLED"),
                ResourcesProvider.GetString("STR_OK"));

            // Send Event
            SharingStarted?.Invoke(this, false);
            return false;
        }

        return true;
    }

    /// <summary>
    /// async void with its own catch: IsSharingLocation becomes false before the first await, so
    /// tracking stops synchronously, while the position reset finishes later.
    /// </summary>
    private async void InternalStopSharing(bool resetPosition)
    {
        try
        {
            IsSharingLocation = false;
            if (resetPosition)
            {
                await UpdateTrackingData(DeviceGeolocation.Default);
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Unable to reset position while stopping tracking");
        }
    }

    /// <summary>
    /// Refreshes the IsSharingLocation state according to the geolocation service state and the location permission.
    /// </summary>
    private async Task UpdateLocationSharingRunningStateAsync()
    {
        // Reads the permission status without requesting it.
        var locationPermission = await _permissionService.GetPermission(_permissionLocationToRequest).CheckStatusAsync();
        var canShare = _geolocationService.IsEnabled
            && locationPermission == PermissionStatus.Granted;

        // Can we share? Are we not sharing? If yes , let's start sharing!
        if (canShare && !IsSharingLocation && (ShareLocationToSecurityCenterEnabled || _sharingStoppedBySystem))
        {
            try
            {
                // Writing true restores a setting that the system had switched off, then the full
                // check runs before the listener is added.
                ShareLocationToSecurityCenterEnabled = true;
                await InternalStartSharingAsync();
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Unable to start tracking Location in Validation");
            }
        }
        // Can't we share ? Are we sharing? If yes , let's stop that sharing...
        else if (!canShare && IsSharingLocation)
        {
            // Switched off and marked as system-stopped so a later resume or geolocation change
            // can restart it; the cached position is kept, unlike a stop made by the user.
            ShareLocationToSecurityCenterEnabled = false;
            _sharingStoppedBySystem = true;
            InternalStopSharing(false);
        }
    }

    private void OnAppResumed(AppLifeCycleStep lifeCycleStep)
    {
        // Only the resume step re-evaluates sharing; other lifecycle steps are ignored.
        if (lifeCycleStep == AppLifeCycleStep.OnResumed)
        {
            UpdateLocationSharingRunningStateAsync()
            .OnException(ex => _logger.LogWarning(ex, "Error while validating SharingLocation on app resume"))
            .FireAndForget();
        }
    }

    /// <summary>
    /// The first call requests the permission, which may show the system prompt preceded by the
    /// rationale, and later calls only read the status; only Granted counts as true.
    /// </summary>
    private async Task<bool> IsLocationPermissionGranted(bool showPermissionRationale)
    {
        // Get state on location permission
        var permission = _permissionService.GetPermission(_permissionLocationToRequest);
        if (showPermissionRationale)
        {
            permission.WithRationale(
                rationale: ResourcesProvider.GetString("STE_MESSAGE_INFO_SHARE_LOCATION_PERMISSION_RATIONALE"),
                timing: RationaleTiming.Before);
        }
        PermissionStatus permissionStatus;
        if (LocationPermissionRequested)
        {
            permissionStatus = await permission.CheckStatusAsync();
        }
        else
        {
            LocationPermissionRequested = true;
            permissionStatus = await permission.RequestAsync();
        }
        return permissionStatus == PermissionStatus.Granted;
    }

    /// <summary>
    /// Updates the cached mobile application position and, when the update is accepted,
    /// schedules sending it to the server.
    /// </summary>
    private async Task UpdateTrackingData(DeviceGeolocation position)
    {
        // The debouncer is triggered only when the cache accepts the position, so rejected
        // positions never reach the server.
        bool success = await _cachedMobileApplication.UpdatePosition(position);
        if (success)
        {
            _positionDebouncer.Trigger();
        }
    }

    /// <summary>
    /// Tries to update mobile device position in SC.
    /// Latitude, Longitude, Altitude, Speed, Heading values are updated if user has active tracking.
    /// Value for DateTimeUtc is systematically updated by server.
    ///
    /// If request fails, we don't retry it because we'll try sending a new position
    /// whenever needed (user has moved or timer ticked).
    /// </summary>
    private async Task UpdatePositionToServerAsync()
    {
        try
        {
            // Read once, so both the logged-on path and the offline path send the same cached
            // position.
            var cachedApplication = await _cachedMobileApplication.GetApplicationAsync();

            // Nothing is sent unless this role feature is enabled.
            if (_roleFeatureService.IsEnabled(new Guid("{D552F76C-A4D3-4BAD-B201-F518C61ED55C}")))
            {
                if (_workspaceSecurityCenterClient.IsLoggedOn)
                {
                    await _workspaceSecurityCenterClient.UpdateAsync(cachedApplication);
                }
                else
                {
                    // Not connected.
                    var signInInfo = GetLastSignedInWith();
                    var tokenInfo = await GetTokenInfoAsync(signInInfo);
                    // The offline push is used only after an inactivity disconnect and with a
                    // non-empty, valid token; in any other disconnected case the position is not
                    // sent.
                    if (_logonService.HasDisconnectedFromInactivity)
                    {
                        if (tokenInfo != null && !string.IsNullOrEmpty(tokenInfo.Token) && tokenInfo.IsTokenValid)
                        {
                            var info = _mobileDeviceRegistrationService.RegistrationInfo;
                            // The push targets the Mobile directory URL of the redirected server,
                            // with the token wrapped as an authorization header.
                            var server = WorkspaceSecurityCenterClient.ExtractUrlFromDirectory(_workspaceSecurityCenterClient.RedirectedServer,
                                "Mobile");
                            var appId = _workspaceSecurityCenterClient.MobileApplicationId;
                            var token = RestConnection.BuildTokenAuthorizationHeader(tokenInfo.Token);

                            var pushResult = await MobileClient.PushOfflineGpsPositionAsync
                            (
                                server,
                                appId,
                                info,
                                token,
                                cachedApplication.Latitude,
                                cachedApplication.Longitude,
                                cachedApplication.Altitude,
                                cachedApplication.Speed,
                                cachedApplication.Heading
                            );

                            // Check for a successful server push and throw an exception if it failed.
                            // Note: This exception should be detected at a higher level.
                            if (pushResult.StatusCode != System.Net.HttpStatusCode.OK)
                            {
                                // A non-OK status becomes an exception that the catch below logs
                                // at debug level, so a failed push is dropped and not retried.
                                throw new Exception(pushResult.ExtractErrorMessage());
                            }
                        }
                    }
                }
            }
        }
        // Do NOT PANIC ---> This is a big exception CATCH ALL all to NOT impact the application consequently that the update of the
        //  server position tracking information for a given mobile device is not a reason to crash
        catch (Exception e)
        {
            _logger.LogDebug("Unable to update mobile tracking data: {message}", e.Message);
        }
    }

    private void OnWorkspaceSecurityCenterClientConnected(object source, ConnectedEventArgs e)
    {
        // On each connect with sharing enabled, role advanced settings override the refresh delay
        // and minimum distance; otherwise the cached position is reset to
        // DeviceGeolocation.Default, which can itself trigger a push.
        if (ShareLocationToSecurityCenterEnabled)
        {
            // Test for checking if TrackingRefreshDelayInSeconds exist and update
            // TimeSpan _trackingRefreshDelay' accordingly
            if (_roleAdvancedSettingsService.TryGetValue<int>(AdvancedSettingDefinitions.TrackingRefreshDelayInSeconds.Name,
                    out var trackingRefreshDelay))
            {
                // A role value of 30 gives 30 s, so MinimumTimeBeforeUpdateInMS then reports
                // 30000.
                _trackingRefreshDelay = TimeSpan.FromSeconds(trackingRefreshDelay);
            }

            // Test for checking if  TrackingRefreshMinDistanceInMeters exist and update
            // int _minimumDistanceBeforeUpdateInMeters accordingly
            if (_roleAdvancedSettingsService.TryGetValue<int>(AdvancedSettingDefinitions.TrackingRefreshMinDistanceInMeters.Name,
                    out var minimumDistanceBeforeUpdateInMeters))
            {
                MinimumDistanceBeforeUpdateInMeters = minimumDistanceBeforeUpdateInMeters;
            }

            // Refresh Rate and other values are set in attribute of object in this service scope...
            // We just need to relisten to IGeolocation...
            if (IsSharingLocation)
            {
                // Removing and re-adding the listener registers it again with the new delay and
                // distance values.
                _geolocationService.RemoveListener(this);
                _geolocationService.AddListener(this);
            }
        }
        else
        {
            // Store a value of 0,0 for current map position.
            UpdateTrackingData(DeviceGeolocation.Default).FireAndForget();
        }
    }

    /// <summary>
    /// async void handler: null positions are ignored, and errors are logged here instead of
    /// reaching the geolocation service.
    /// </summary>
    private async void OnCurrentPositionChanged(DeviceGeolocation position)
    {
        if (position == null) return;

        try
        {
            await UpdateTrackingData(position);
        }
        catch (Exception e)
        {
            _logger.LogDebug(e, "An error has occurred after current position changed");
        }
    }

    private void OnGeolocationEnabledChanged(object sender, bool geolocationEnabled)
    {
        // The new enabled value is not used; the state is read again from the geolocation service
        // and the permission.
        UpdateLocationSharingRunningStateAsync()
        .OnException(ex => _logger.LogWarning(ex, "Error while validating SharingLocation on GeolocationEnabled Changed"))
        .FireAndForget();
    }

    private void OnCurrentPositionError(object sender, GeolocationError error)
    {
        _logger.LogDebug("ShareLocationService position error :{error}", error.ToString());
        // A position error restarts tracking: it stops without resetting the position, then reruns
        // the checks, which may show alerts, to add the listener again.
        InternalStopSharing(false);
        InternalStartSharingAsync()
        .OnException(ex => _logger.LogWarning(ex, "Unable to restart tracking"))
        .FireAndForget();
    }

    /// <summary>
    /// The system last signed into, or null when there is none.
    /// </summary>
    private SignInInfo GetLastSignedInWith() => _signInHistoryService.GetLastSignedInWith();

    private Task<TokenInfo> GetTokenInfoAsync(SignInInfo signInInfo)
    {
        // A null sign-in yields null token info, which UpdatePositionToServerAsync treats as
        // having no valid token.
        if (signInInfo == null)
        {
            return Task.FromResult<TokenInfo>(null);
        }

        return _signInInfoTokenService.GetTokenInfoAsync(signInInfo);
    }
}
