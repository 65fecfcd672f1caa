/*
 * Drives a camera live-stream page: it lists the aspect ratios, resolutions and frame rates the
 * device can record, capped by role limits that depend on Wi-Fi or cellular, and keeps the user's
 * picks in persistent settings. Startup reads the saved picks, starts capture and builds the
 * supported lists, while connectivity changes rebuild them in the same order: limits, then aspect
 * ratios, then resolutions and frame rates, then recording availability. Camera-service events are
 * marshalled to the main thread and update the bound state. When recording starts, the page
 * watches for the camera entity's removal and stops the stream if it happens. Destroy unsubscribes
 * every handler and stops capture unless a recording is still running.
 */
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Video.Helpers;
using Lantedor.Mobile.Video.PersistentSettings;
using Lantedor.Mobile.Video.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Microsoft.Extensions.Logging;
using WorkspaceResources = Lantedor.Resources.ResourcesProvider;

namespace Lantedor.Mobile.Video.Pages.ViewModels;

public sealed class LiveStreamPageViewModel : PageViewModelBase
{
    private readonly ICameraService _cameraService;
    private readonly IToastMessageService _toastMessageService;
    private readonly IConnectivityService _connectivityService;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly IVideoPersistentSettings _videoPersistentSettings;
    private readonly IEntityCacheTask _entityCache;
    private readonly IDeviceService _deviceService;
    private readonly IDeviceInfoService _deviceInfoService;
    private readonly IRoleFeatureService _roleFeatureService;
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly ICameraRecordingTimerService _cameraRecordingTimerService;
    private readonly ILogger _logger;
    /// <summary>
    /// Role video config, cached after the first successful fetch so that a later Wi-Fi or cellular
    /// switch only chooses the other sub-config.
    /// </summary>
    private MobileVideoConfig? _videoConfigFromRole;
    /// <summary>
    /// Cap on selectable resolutions, compared with the Resolution &lt;= operator; this default
    /// holds until the role limits load, and stays if loading fails.
    /// </summary>
    private Resolution _maxResolution = new Resolution(240, 320);
    /// <summary>
    /// Upper bound on the frame-rate list; it defaults to 8 until the role limits replace it.
    /// </summary>
    private int _maxFps = 8;

    private AspectRatio _aspectRatio;
    private int _frameRate;
    private bool _supportsSwitchCameras;
    private bool _isFlashlightOn;
    private bool _isRecording;
    private bool _isRendering;
    private CameraState _state;
    private string _error;
    private bool _showCameraSettings;
    private bool _showStats;
    private bool _canRecord = true;
    private bool _supportsFlashlight;
    private VideoStats _videoStats;
    private TimeSpan _maxRecordingTime;
    private Resolution _resolution;

    /// <summary>
    /// The three supported lists start empty, so the change handlers treat any value as unsupported
    /// until UpdateSupportedCameraSettings fills them.
    /// </summary>
    private IList<AspectRatio> _supportedAspectRatios = new List<AspectRatio>();
    private IList<Resolution> _supportedResolutionsByAspectRatio = new List<Resolution>();
    private IList<int> _supportedFrameRates = new List<int>();

    public AspectRatio AspectRatio
    {
        get => _aspectRatio;
        // Each set of a new value runs OnAspectRatioChanged, which persists a supported ratio or
        // restores the saved one.
        set => SetProperty(ref _aspectRatio, value, OnAspectRatioChanged);
    }

    public bool CanRecord
    {
        get => _canRecord;
        private set => SetProperty(ref _canRecord, value);
    }

    public int FrameRate
    {
        get => _frameRate;
        set => SetProperty(ref _frameRate, value, OnFrameRateChanged);
    }

    public bool SupportsSwitchCameras
    {
        get => _supportsSwitchCameras;
        private set => SetProperty(ref _supportsSwitchCameras, value);
    }

    public bool IsFlashlightOn
    {
        get => _isFlashlightOn;
        private set => SetProperty(ref _isFlashlightOn, value);
    }

    public bool IsRecording
    {
        get => _isRecording;
        // The private setter is the only path that runs OnIsRecordingChanged; UpdateState drives
        // it from camera state events.
        private set => SetProperty(ref _isRecording, value, OnIsRecordingChanged);
    }

    public bool IsRendering
    {
        get => _isRendering;
        private set => SetProperty(ref _isRendering, value);
    }

    public CameraState State
    {
        get => _state;
        set => SetProperty(ref _state, value);
    }

    public string Error
    {
        get => _error;
        set => SetProperty(ref _error, value);
    }

    public bool ShowCameraSettings
    {
        get => _showCameraSettings;
        private set => SetProperty(ref _showCameraSettings, value);
    }

    public bool ShowStats
    {
        get => _showStats;
        set => SetProperty(ref _showStats, value);
    }

    public IList<AspectRatio> SupportedAspectRatios
    {
        get => _supportedAspectRatios;
        private set
        {
            // Duplicates are dropped before storing; a null list stays null.
            SetProperty(ref _supportedAspectRatios, value?.Distinct().ToList());

            // When setting supported values, the setter for AspectRatio will take over the recording settings,
            // but we're calling RaisePropertyChanged since the popup dialog can fall out of sync in ui.
            RaisePropertyChanged(nameof(AspectRatio));
        }
    }

    public IList<Resolution> SupportedResolutionsByAspectRatio
    {
        get => _supportedResolutionsByAspectRatio;
        private set
        {
            SetProperty(ref _supportedResolutionsByAspectRatio, value?.Distinct().ToList());

            // When setting supported values, the setter for Resolution will take over the recording settings,
            // but we're calling RaisePropertyChanged since the popup dialog can fall out of sync in ui.
            RaisePropertyChanged(nameof(Resolution));
        }
    }

    public IList<int> SupportedFrameRates
    {
        get => _supportedFrameRates;
        private set
        {
            SetProperty(ref _supportedFrameRates, value?.Distinct().ToList());

            // When setting supported values, the setter for FrameRate will take over the recording settings,
            // but we're calling RaisePropertyChanged since the popup dialog can fall out of sync in ui.
            RaisePropertyChanged(nameof(FrameRate));
        }
    }

    public bool SupportsFlashlight
    {
        get => _supportsFlashlight;
        private set => SetProperty(ref _supportsFlashlight, value);
    }

    public VideoStats VideoStats
    {
        get => _videoStats;
        private set => SetProperty(ref _videoStats, value);
    }

    public TimeSpan MaxRecordingTime
    {
        get => _maxRecordingTime;
        private set => SetProperty(ref _maxRecordingTime, value);
    }

    public Resolution Resolution
    {
        get => _resolution;
        set => SetProperty(ref _resolution, value, OnResolutionChanged);
    }

    /// <summary>
    /// Read straight from the timer service; OnRecordingTimeElapsedChanged raises the change
    /// notification for it.
    /// </summary>
    public TimeSpan RecordingTimeElapsed { get => _cameraRecordingTimerService.RecordingTimeElapsed; }

    public IActionCommand DoneCommand { get; }

    public IActionCommand CameraSettingsCommand { get; }

    public IAsyncCommand SwitchCameraCommand { get; }

    public IAsyncCommand ToggleFlashlightCommand { get; }

    public IAsyncCommand ToggleRecordingCommand { get; }

    private IVideoSource? _videoSource;
    public IVideoSource? VideoSource
    {
        get => _videoSource;
        set => SetProperty(ref _videoSource, value);
    }
    /// <summary>
    /// A new comparer instance is created on each access.
    /// </summary>
    public static IComparer<Resolution> ResolutionComparer => new ResolutionComparer();
    public override bool SupportsLandscape => true;

    public LiveStreamPageViewModel(
        INavigationService navigationService,
        IWorkspaceSecurityCenterClient scClient,
        ICameraService cameraService,
        IToastMessageService toastMessageService,
        IConnectivityService connectivityService,
        IGeneralPersistentSettings generalPersistentSettings,
        IVideoPersistentSettings videoPersistentSettings,
        IDeviceService deviceService,
        IDeviceInfoService deviceInfoService,
        IRoleFeatureService roleFeatureService,
        IRoleAdvancedSettingsService roleAdvancedSettingsService,
        ICameraRecordingTimerService cameraRecordingTimerService,
        ILogger<LiveStreamPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _cameraService = cameraService;
        _toastMessageService = toastMessageService;
        _connectivityService = connectivityService;
        _generalPersistentSettings = generalPersistentSettings;
        _videoPersistentSettings = videoPersistentSettings;
        // The entity monitor is used to watch for removal of the streaming camera; Destroy
        // disposes it.
        _entityCache = scClient.BuildEntityMonitor();
        _connectivityService.ConnectivityModified += OnConnectivityModified;
        _roleFeatureService = roleFeatureService;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _deviceService = deviceService;
        _deviceInfoService = deviceInfoService;
        _cameraRecordingTimerService = cameraRecordingTimerService;
        _logger = logger;

        // Fills the backing fields directly, so the change handlers, which check against the
        // still-empty supported lists, do not run at construction.
        ReadInitialPersistentSettings();
        _cameraService?.Initialize(scClient);
        _cameraService.StateChanged += OnCameraServiceStateChanged;
        _cameraService.FlashlightChanged += OnCameraServiceFlashlightChanged;
        _cameraService.CameraInitialized += OnCameraInitialized;
        _cameraRecordingTimerService.RecordingTimeElapsedChanged += OnRecordingTimeElapsedChanged;

        DoneCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandDoneExecute);
        CameraSettingsCommand = CreateCommandThatObserveAndChangeIsBusy(OnCameraSettingsCommandExecute);
        SwitchCameraCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandSwitchCameraExecute);
        ToggleFlashlightCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandToggleFlashlightExecute);
        // Recording can only be toggled while CanRecord is true, which cellular restrictions or a
        // deleted camera turn off.
        ToggleRecordingCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandToggleRecordingExecute, () => CanRecord);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        // Capture starts first, then the supported lists are built from what the camera service
        // reports.
        await _cameraService.StartCameraCaptureAsync();
        await UpdateSupportedCameraSettings();

        VideoSource = _cameraService;
        VideoStats = _cameraService.VideoStats;
        VideoSource = _cameraService;

        // UpdateState is called once here because the state events only report later transitions.
        SupportsSwitchCameras = _cameraService.SupportsSwitchCameras;

        // Updating the UI to follow the state of the current camera.
        UpdateState(_cameraService.State);
    }

    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();

        if (_cameraService != null)
        {
            // Wake-time resumption is turned off while the page is not shown; OnNavigatedTo turns
            // it back on.
            _cameraService.ResumeCaptureOnWake = false;
        }
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Without a streaming config the maximum recording time keeps its previous value.
        var streamingConfig = await _roleFeatureService.GetFeatureConfigAsync<MobileVideoStreamingConfig>(KnownFeatures.MobileVideoStreamingId);

        if (streamingConfig is not null)
        {
            // The advanced setting is read in minutes and wins over the role config: an override
            // of 10 gives 10 minutes.
            if (_roleAdvancedSettingsService
            .TryGetValue<int>(AdvancedSettingDefinitions.MaxLivestreamSequenceLengthOverrideInMinutes.Name, out var maxLiveStreamSequenceLengthOverride))
            {
                MaxRecordingTime = TimeSpan.FromMinutes(maxLiveStreamSequenceLengthOverride);
            }
            else
            {
                // The role value is in milliseconds, so a MaxSequenceLength of 300000 gives five
                // minutes.
                MaxRecordingTime = TimeSpan.FromMilliseconds(streamingConfig.MaxSequenceLength);
            }

            // The timer service gets the same limit the page shows.
            _cameraRecordingTimerService.MaxRecordingTime = MaxRecordingTime;
        }

        if (_cameraService is not null)
        {
            _cameraService.ResumeCaptureOnWake = true;
        }
    }

    private void OnRecordingTimeElapsedChanged(object? sender, TimeSpan newRecordingTimeElapsed)
    {
        // Notify the UI to update the RecordingTimeElapsed property
        RaisePropertyChanged(nameof(RecordingTimeElapsed));
    }

    /// <summary>
    /// Sets _maxFps and _maxResolution from the role's Wi-Fi or cellular config. If the config is
    /// still null after the fetch, the member access throws, the catch logs it, and the earlier
    /// limits remain.
    /// </summary>
    private async Task FetchLiveStreamingLimits()
    {
        try
        {
            // Load again if we don't have the config in memory
            if (_videoConfigFromRole is null)
            {
                _videoConfigFromRole = await _roleFeatureService
                    .GetFeatureConfigAsync<MobileVideoConfig>(KnownFeatures.MobileVideoId);
            }

            var config = _connectivityService.IsWifi ? _videoConfigFromRole.WifiConfig : _videoConfigFromRole.CellularConfig;

            _maxFps = config.Fps;
            _maxResolution = new Resolution(config.ResolutionWidth, config.ResolutionHeigth);


            // If the max resolution from the role is not supported, overwrite the _maxResolution with the smallest resolution the device supports
            if (_cameraService?.SupportedResolutions is not null && !_cameraService.SupportedResolutions.Any(res => res <= _maxResolution))
            {
                // Sorting in descending comparer order and taking the last element yields the
                // smallest resolution by ResolutionComparer.
                _maxResolution = _cameraService.SupportedResolutions.OrderByDescending(res => res, ResolutionComparer).LastOrDefault();
            }

        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while fetching live stream limits from role");
        }
    }

    /// <summary>
    /// Steps run in a fixed order: limits first because every list filters by them, aspect ratios
    /// before resolutions because resolutions are filtered by the current AspectRatio, and
    /// availability last.
    /// </summary>
    private async Task UpdateSupportedCameraSettings()
    {
        if (IsDestroyed)
        {
            return;
        }

        await FetchLiveStreamingLimits();

        // Checked again after the await because the page can be destroyed while the role config is
        // being fetched.
        if (IsDestroyed)
        {
            return;
        }

        UpdateSupportedAspectRatios();
        UpdateSupportedFpsAndResolutions();
        UpdateRecordingAvailability();

        // Logging errors only
        if (SupportedAspectRatios.Count == 0
            || SupportedResolutionsByAspectRatio.Count == 0
            || SupportedFrameRates.Count == 0)
        {
            _logger.LogError($"Live stream error while validating settings" +
                $"{Environment.NewLine}AspectRatios: {SupportedAspectRatios.Count}" +
                $"{Environment.NewLine}Resolutions: {SupportedResolutionsByAspectRatio.Count}" +
                $"{Environment.NewLine}FrameRates: {SupportedFrameRates.Count}");
        }
    }

    /// <summary>
    /// Recording is blocked only on cellular when the user has not allowed cellular data; in any
    /// other case the error is cleared and CanRecord returns to true, which also re-enables
    /// recording after a camera deletion turned it off.
    /// </summary>
    private void UpdateRecordingAvailability()
    {
        if (_connectivityService.IsCellular && !_generalPersistentSettings.AllowCellularData)
        {
            Error = WorkspaceResources.GetString("STR_ERROR_VIDEOOVERCELLULAR");
            CanRecord = false;
        }
        else
        {
            Error = string.Empty;
            CanRecord = true;
        }
    }

    /// <summary>
    /// A ratio is offered when at least one device resolution is within 0.1 of it and also within
    /// the cap. 0.75 is 3/4 and 0.5625 is 9/16; both tolerance bands include values between 0.65
    /// and 0.6625, so such a resolution counts for both ratios.
    /// </summary>
    private void UpdateSupportedAspectRatios()
    {

        if (_cameraService == null)
        {
            _logger.LogError("Live stream error while updating supported aspect ratios, camera service is not initialized");
            return;
        }

        if (_cameraService.SupportedResolutions == null)
        {
            _logger.LogError("Live stream error while updating supported aspect ratios, camera service did not fetch the supported resolutions");
            return;
        }

        var supported = new List<AspectRatio>();

        // AspectRatio.FourByThree
        if (_cameraService.SupportedResolutions.Any(res => Math.Abs(res.AspectRatio - 0.75) < 0.1 && res <= _maxResolution))
            supported.Add(AspectRatio.FourByThree);

        // AspectRatio.SixteenByNine
        if (_cameraService.SupportedResolutions.Any(res => Math.Abs(res.AspectRatio - 0.5625) < 0.1 && res <= _maxResolution))
            supported.Add(AspectRatio.SixteenByNine);

        // AspectRatio.OneByOne
        if (_cameraService.SupportedResolutions.Any(res => Math.Abs(res.AspectRatio - 1) < 0.1 && res <= _maxResolution))
            supported.Add(AspectRatio.OneByOne);

        SupportedAspectRatios = supported;

        if (SupportedAspectRatios.Count == 0)
        {
            _logger.LogError("Live stream error while updating supported aspect ratios, Could not find any supported Aspect Ratios");
        }

        // If the current AspectRatio is not supported, set the first supported AspectRatio as the current AspectRatio.
        if (SupportedAspectRatios.All(ratio => ratio != AspectRatio))
        {
            // On an empty list this assigns the enum default; if that value is not in the list,
            // OnAspectRatioChanged falls back to the saved ratio.
            AspectRatio = SupportedAspectRatios.FirstOrDefault();
        }
    }

    private void UpdateSupportedFpsAndResolutions()
    {
        // Without a device range, the list runs from 1 to _maxFps.
        var supportedFramerate = _cameraService.GetSupportedFramerate();
        var min = supportedFramerate?.MinimumFramerate ?? 1;
        var max = supportedFramerate?.MaximumFramerate ?? _maxFps;
        // The range is treated as a v1 interval (left-close, right-open)
        SupportedFrameRates = Enumerable.Range(min, Math.Max(0, Math.Min(_maxFps, max) - min + 1)).ToList();


        // Resolutions are rebuilt for the aspect ratio chosen in the step before; the list may be
        // null if the camera service has no resolutions.
        SupportedResolutionsByAspectRatio = FilterResolutionsByAspectRatio(AspectRatio);
        if (SupportedResolutionsByAspectRatio is null || SupportedResolutionsByAspectRatio.Count == 0)
        {
            _logger.LogError($"Live stream error while updating supported resolutions, No supported resolutions found for aspect ratio {AspectRatio}");
        }
        else
        {
            // If the current resolution is not supported, set the last supported resolution as the current resolution.
            if (SupportedResolutionsByAspectRatio.All(res => res != Resolution))
            {
                // The list keeps the camera service's order, so this takes its final entry rather
                // than one chosen by the comparer.
                Resolution = SupportedResolutionsByAspectRatio.LastOrDefault();
            }

            // If the current framerate is not supported, set the first supported framerate as the current framerate.
            if (SupportedFrameRates.All(rate => rate != FrameRate))
            {
                // The frame-rate list is ascending, so this is its lowest rate, for example 1 for
                // the range 1 to 15.
                FrameRate = SupportedFrameRates.FirstOrDefault();
            }
        }
    }

    /// <summary>
    /// On iOS both ratio and cap are applied; on Android only the cap is, so every ratio shows the
    /// same resolutions; any other OS gets an empty list. A null SupportedResolutions makes the
    /// result null.
    /// </summary>
    private IList<Resolution> FilterResolutionsByAspectRatio(AspectRatio aspectRatio)
    {
        var resolutionsByAspectRatio = new List<Resolution>();
        switch (_deviceInfoService.DeviceOS)
        {
            case DeviceOS.iOS:
            {
                // An aspect ratio outside the three cases leaves the target at 0.
                double value = 0;
                switch (aspectRatio)
                {
                    case AspectRatio.FourByThree:
                        value = 0.75;
                        break;
                    case AspectRatio.SixteenByNine:
                        value = 0.5625;
                        break;
                    case AspectRatio.OneByOne:
                        value = 1;
                        break;
                }
                resolutionsByAspectRatio = _cameraService?.SupportedResolutions?.Where(res => Math.Abs(res.AspectRatio - value) < .1 && res <= _maxResolution).ToList();
            }
            break;
            case DeviceOS.Android:
            {
                resolutionsByAspectRatio = _cameraService?.SupportedResolutions?.Where(res => res <= _maxResolution).ToList();
            }
            break;
        }
        return resolutionsByAspectRatio;
    }

    /// <summary>
    /// Ignored when there is no camera service. IsRecording needs both the service flag and the
    /// Recording state, and setting it can start camera-removal detection.
    /// </summary>
    private void UpdateState(CameraState newCameraState)
    {
        if (_cameraService != null)
        {
            // Frames are shown in both Opened and Recording.
            IsRendering = newCameraState == CameraState.Opened
                || newCameraState == CameraState.Recording;
            IsRecording = _cameraService.IsRecording
                && newCameraState == CameraState.Recording;
            State = newCameraState;
        }
    }

    /// <summary>
    /// A supported resolution is saved. An unsupported one is replaced by the saved width and
    /// height, which runs this handler again with that value.
    /// </summary>
    private void OnResolutionChanged()
    {
        if (SupportedResolutionsByAspectRatio.Any(x => x == Resolution))
        {
            _videoPersistentSettings.LiveStreamResolutionWidth = Resolution.Width;
            _videoPersistentSettings.LiveStreamResolutionHeight = Resolution.Height;
        }
        else
        {
            // If you changed the aspect ratio and updated the application minimized. 
            // The list of supported resolutions can be smaller and the selection resolution would'nt be supported.
            // We will try to grab the last resolution value stored from the VideoPersistentSettings. .
            Resolution = new Resolution(_videoPersistentSettings.LiveStreamResolutionWidth, _videoPersistentSettings.LiveStreamResolutionHeight);
        }
    }

    /// <summary>
    /// Same pattern as OnResolutionChanged: a supported rate is saved, and any other rate is
    /// replaced by the saved rate.
    /// </summary>
    private void OnFrameRateChanged()
    {
        if (SupportedFrameRates.Any(x => x == FrameRate))
        {
            _videoPersistentSettings.LiveStreamFrameRate = FrameRate;
        }
        else
        {
            // If you changed the aspect ratio and updated the application minimized. 
            // The list of supported resolutions can be smaller and the selection resolution would'nt be supported.
            // We will try to grab the last framerate value stored from the VideoPersistentSettings. .
            FrameRate = _videoPersistentSettings.LiveStreamFrameRate;
        }
    }

    /// <summary>
    /// Only a change to true registers detection; the camera id must be known, because an empty
    /// Guid has no entity to watch. Errors during registration are logged, not rethrown.
    /// </summary>
    private async void OnIsRecordingChanged()
    {
        if (_entityCache is not null && _cameraService is not null && _cameraService.GetCameraId() != Guid.Empty)
        {
            try
            {
                if (IsRecording)
                {
                    await _entityCache.DetectEntityRemovedAsync(_cameraService.GetCameraId(), async id =>
                    {
                        // The callback acts only for the camera currently streaming; the service
                        // may have switched cameras since detection was registered.
                        if (id == _cameraService.GetCameraId())
                        {
                            _deviceService.BeginInvokeOnMainThread(() =>
                            {
                                // CanRecord and the toast are bound to the UI, so they are set on
                                // the main thread; stopping the recording does not wait for that.
                                CanRecord = false;
                                _toastMessageService.DisplayLongToast(WorkspaceResources.GetString("STE_MESSAGE_ERROR_STREAM_CAMERA_DELETED"));
                            });

                            _cameraService.StopRecording();

                            // Detection for the removed camera is cleared so it stops reporting.
                            await _entityCache.ClearAllDetectionAsync(id);

                            // Must match the Live Stream window or metrics timeout, so they're brought back to normal looping recordings.
                            Task.Delay(5000).ContinueWith(task => _deviceService.BeginInvokeOnMainThread(() => UpdateRecordingAvailability()))
                                .OnException(exc => _logger?.LogError(exc, "Error while re-enabling live stream button"))
                                .FireAndForget();

                        }
                    });
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"error on recording changed for camera {_cameraService?.GetCameraId()}");
            }
        }
    }

    /// <summary>
    /// Maps an error code from the recording-start response to a localized message; any other code,
    /// or null, gets the generic message.
    /// </summary>
    private string GetStringFromError(string error) => error switch
    {
        "LicenseError" => WorkspaceResources.GetString("STR_REFUSED_BY_LICENSE"),
        "ArchiverUnavailable" => WorkspaceResources.GetString("STE_MESSAGE_ERROR_ENROLL_NO_ARCHIVER_AVAILALBLE"),
        "CameraHttpServerFailure" => WorkspaceResources.GetString("STE_MESSAGE_ERROR_ENROLL_UNABLE_START_SERVER"),
        "PortUnavailable" => WorkspaceResources.GetString("STE_MESSAGE_ERROR_ENROLL_NO_PORT_AVAILABLE"),
        "PrivilegeError" => WorkspaceResources.GetString("STR_INSUFFICIENT_PRIVILEGES"),
        "CameraStreamingFromAnotherDevice" => WorkspaceResources.GetString("STE_MESSAGE_ERROR_ENROLL_STREAMING_FROM_ANOTHER_DEVICE"),
        _ => WorkspaceResources.GetString("STE_MESSAGE_ERROR_ENROLL_GENERIC"),
    };

    private void ReadInitialPersistentSettings()
    {
        _aspectRatio = _videoPersistentSettings.LiveStreamAspectRatio;
        _frameRate = _videoPersistentSettings.LiveStreamFrameRate;
        _resolution = new Resolution(_videoPersistentSettings.LiveStreamResolutionWidth,
                                 _videoPersistentSettings.LiveStreamResolutionHeight);
    }

    private void OnCommandDoneExecute()
    {
        try
        {
            // The catch sees only exceptions thrown before GoBackAsync returns its task; later
            // failures are left to FireAndForget.
            NavigationService.GoBackAsync(true).FireAndForget();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An error has occurred while navigating");
        }
    }

    private void OnCameraSettingsCommandExecute()
    {
        ShowCameraSettings = !ShowCameraSettings;
    }

    private async Task OnCommandSwitchCameraExecute()
    {
        try
        {
            await _cameraService.SwitchCameraAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"An error has occurred while executing the swicth camera action");
            _toastMessageService.DisplayLongToast(WorkspaceResources.GetString("STR_ERROR_EXECUTE_ACTION"));
        }
    }


    private async Task OnCommandToggleFlashlightExecute()
    {
        try
        {
            await _cameraService.ToggleFlashlightAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"An error has occurred while executing the toggle flashlight action");
            _toastMessageService.DisplayLongToast(WorkspaceResources.GetString("STR_ERROR_EXECUTE_ACTION"));
        }
    }

    private async Task OnCommandToggleRecordingExecute()
    {
        try
        {
            // The service's own flag decides the direction, not the page's IsRecording, which also
            // depends on the camera state.
            if (_cameraService.IsRecording)
            {
                _cameraService.StopRecording();
            }
            else
            {
                CameraActivationResponse response = await _cameraService.StartRecordingAsync();

                // A refused start is shown with the mapped message; thrown exceptions get the
                // generic action error below.
                if (!response.Success)
                {
                    _toastMessageService.DisplayLongToast(GetStringFromError(response.Error));
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"An error has occurred while executing the toggle recording action");
            _toastMessageService.DisplayLongToast(WorkspaceResources.GetString("STR_ERROR_EXECUTE_ACTION"));
        }
    }

    /// <summary>
    /// A Wi-Fi or cellular change alters the role limits and the cellular restriction, so the whole
    /// pipeline is rebuilt.
    /// </summary>
    private async void OnConnectivityModified(object? sender, ConnectivityModifiedEventArgs e)
    {
        await UpdateSupportedCameraSettings();
    }

    private void OnAspectRatioChanged()
    {
        // Only ratios in the supported list are persisted; any other value is reverted to the
        // saved ratio, keeping the picker in sync.
        if (SupportedAspectRatios.Any(ratio => ratio == AspectRatio))
        {
            _videoPersistentSettings.LiveStreamAspectRatio = AspectRatio;

            // Always Update the Resolutions from the newly selected AspectRatio
            SupportedResolutionsByAspectRatio = FilterResolutionsByAspectRatio(AspectRatio);

            if (SupportedResolutionsByAspectRatio.All(x => x != Resolution))
            {
                Resolution = SupportedResolutionsByAspectRatio.LastOrDefault();
            }
        }
        else
        {
            // Resetting the Combobox value to the App's inner state 
            // By doing this, we are making shure that the UI is in sync with the correct selected resolution.
            AspectRatio = _videoPersistentSettings.LiveStreamAspectRatio;
        }
    }

    /// <summary>
    /// Camera-service events can arrive off the main thread, so bound properties are set through
    /// BeginInvokeOnMainThread here and in the two handlers below.
    /// </summary>
    private void OnCameraInitialized(object sender, CameraInitializedEventArgs args)
    {
        _deviceService.BeginInvokeOnMainThread(() =>
        {
            SupportsFlashlight = args.SupportsFlashlight;
        });
    }

    private void OnCameraServiceFlashlightChanged(object sender, EventArgs e)
    {
        _deviceService.BeginInvokeOnMainThread(() =>
        {
            IsFlashlightOn = _cameraService.IsFlashlightOn;
        });
    }

    private void OnCameraServiceStateChanged(object sender, CameraStateEventArgs e)
    {
        _deviceService.BeginInvokeOnMainThread(() => UpdateState(e.NewState));
    }

    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        _connectivityService.ConnectivityModified -= OnConnectivityModified;
        // The page disposes the connectivity service it received after unsubscribing from it.
        _connectivityService.Dispose();

        _cameraRecordingTimerService.RecordingTimeElapsedChanged -= OnRecordingTimeElapsedChanged;

        if (_cameraService != null)
        {
            _cameraService.StateChanged -= OnCameraServiceStateChanged;
            _cameraService.FlashlightChanged -= OnCameraServiceFlashlightChanged;
            _cameraService.CameraInitialized -= OnCameraInitialized;

            // Capture is stopped only when nothing is recording, so an active recording keeps
            // running after the page is destroyed.
            if (!_cameraService.IsRecording)
            {
                _cameraService.StopCameraCapture();
            }
        }

        _entityCache?.Dispose();
    }
}
