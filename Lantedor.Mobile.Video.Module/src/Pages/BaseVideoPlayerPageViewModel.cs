/*
 * Abstract base view model for video player pages. It builds the extra player options (bookmark,
 * debug info, snapshot, recording, and privacy when the feature flag is on) and hands them to
 * PlayerControls once that is set. It keeps their CanUse, labels and visibility in step with
 * orientation, PTZ mode, fullscreen and whether a camera is running. The constructor wires the
 * commands, subscribes to app lifecycle, snapshot and video-client events, and builds an entity
 * monitor that later watches each camera's privacy field. Derived pages load cameras in
 * RequestCamerasFromNavigation during InitializeAsync, supply the recorder through
 * SetVideoRecorder and implement the command handlers. Destroy(true) removes these subscriptions
 * and disposes the monitor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.UI;
using Lantedor.Resources.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using static Lantedor.Resources.Resources.Resources;
using Constants = Lantedor.Mobile.Interfaces.Constants;

namespace Lantedor.Mobile.Video.Pages;

/// <summary>
/// Declares use of the same privilege id that the constructor checks to set DebugInfoOption.CanUse.
/// </summary>
[PrivilegeUsage("{E8BB6484-F28C-4918-A4CB-9C18ACB93D0C}")]
public abstract class BaseVideoPlayerPageViewModel : PageViewModelBase
{
    /// <summary>
    /// The recording option's label follows IsRecording. Its CanUse combines the recorder's
    /// CanManuallyRecord with CanUseRecordingOption.
    /// </summary>
    private readonly RecordVideoPlayerOption _recordingOption = new();
    /// <summary>
    /// Starts with IsPrivacyProtected true, so new video clients get protection on until the user
    /// toggles it.
    /// </summary>
    private readonly PrivacyProtectVideoPlayerOption _privacyProtectVideoPlayerOption = new();

    /// <summary>
    /// Holds the handles returned by field-change detection, one per camera subscribed;
    /// UnsubscribeToCameraEntityFieldChanged drains and clears it.
    /// </summary>
    private readonly ConcurrentBag<Guid> _fieldDetectionHandles = new();
    /// <summary>
    /// Minimum SecurityCenterVersion that IsCompatibleForPrivacy accepts.
    /// </summary>
    private readonly Version? _5121scVersion = new(5, 12, 1);
    private readonly BroadcastEvents.VideoSnapshotProcessedEvent _videoSnapshotProcessedEvent;
    private readonly AppLifeCycleEvent _appLifecycleEvent;
    private readonly BroadcastEvents.VideoClientBuiltResponseEvent _videoClientBuiltResponseEvent;
    /// <summary>
    /// Assigned only through SetVideoRecorder and cleared in Destroy; ToggleRecording dereferences
    /// it, so a recorder must be set before the recording command runs.
    /// </summary>
    private IVideoRecorder? _videoRecorder;
    private bool _isTopBarVisible = true;

    /// <summary>
    /// Read once from the PrivacyProtection feature flag during construction. It decides whether
    /// the privacy option is offered and whether Destroy clears the camera field watches.
    /// </summary>
    protected readonly bool IsPrivacyProtectionEnabled;
    protected readonly IToastMessageService ToastService;
    /// <summary>
    /// Starts as a control. OnDeviceDisplayInfoChanged only ORs landscape into ShowAsControl, so
    /// that method never turns it back off.
    /// </summary>
    protected readonly VideoPlayerOptionModel AddBookmarkOption = new()
    {
        Name = STR_BOOKMARK_ADD,
        ShowAsControl = true,
        Icon = Icons.Add.GetIcon()
    };
    /// <summary>
    /// Not shown as a control; the constructor sets CanUse from the user's privilege.
    /// </summary>
    protected readonly VideoPlayerOptionModel DebugInfoOption = new()
    {
        Name = STR_DEBUG_INFO
    };
    /// <summary>
    /// The constructor and each display change overwrite ShowAsControl with IsLandscape, so the
    /// true set here does not last.
    /// </summary>
    protected readonly VideoPlayerOptionModel TakeSnapshotOption = new()
    {
        Name = STR_TAKE_SNAPSHOT,
        ShowAsControl = true,
        Icon = Icons.Snapshot.GetIcon()
    };

    protected readonly ILogger Logger;
    private readonly IDeviceInfoService _deviceInfoService;
    protected readonly IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient;
    private readonly IEntityCacheTask _entityCacheTask;
    private Version? _currentScVersion;
    protected BaseVideoPlayerPageViewModel(
        IUserIdentityClaimsService userIdentityClaimsService,
        INavigationService navigationService,
        IToastMessageService toastService,
        IDeviceInfoService deviceInfoService,
        ILogger logger,
        ICommandBuilder commandBuilder,
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        IEventAggregator eventAggregator,
        IEntityGetter entityGetter,
        IRoleInformationService roleInformationService) : base(navigationService, commandBuilder)
    {
        ToastService = toastService;
        Logger = logger;
        _deviceInfoService = deviceInfoService;
        WorkspaceSecurityCenterClient = workspaceSecurityCenterClient;
        // Builds the entity monitor used for camera field-change detection; Destroy disposes it.
        _entityCacheTask = entityGetter.BuildEntityMonitor(1000, 10000, null);
        _entityCacheTask.AddEntityTypeMask("Cameras",
            Constants.CameraEntityCacheFieldList);

        _appLifecycleEvent = eventAggregator.GetEvent<AppLifeCycleEvent>();
        _videoSnapshotProcessedEvent = eventAggregator.GetEvent<BroadcastEvents.VideoSnapshotProcessedEvent>();
        _videoClientBuiltResponseEvent = eventAggregator.GetEvent<BroadcastEvents.VideoClientBuiltResponseEvent>();

        // Resolved from the static container rather than injected; being readonly, the result is
        // fixed for the view model's life.
        IsPrivacyProtectionEnabled =InstanceResolver.Resolve<IFeatureFlagService>().IsFlagEnabled(FeatureFlags.PrivacyProtection);

        GoBackCommand = commandBuilder.Build(ExecuteGoBackCommand);
        AddBookmarkOption.Command = commandBuilder.Build(ExecuteAddBookmarkCommand);
        TakeSnapshotOption.Command = commandBuilder.Build(ExecuteTakeSnapshotCommand);
        // The snapshot button is a control only in landscape; OnDeviceDisplayInfoChanged keeps
        // this current.
        TakeSnapshotOption.ShowAsControl = IsLandscape;
        DebugInfoOption.Command = commandBuilder.Build(ExecuteDebugInfoCommand);
        // Debug info is usable only when the user holds the privilege declared on the class.
        DebugInfoOption.CanUse = userIdentityClaimsService.HasPrivilege("{E8BB6484-F28C-4918-A4CB-9C18ACB93D0C}");
        _recordingOption.Command = commandBuilder.Build(ToggleRecording);
        _privacyProtectVideoPlayerOption.Command = commandBuilder.Build(TogglePrivacy);


        // Destroy(true) undoes these subscriptions through UnsubscribeEventAggregator.
        SubscribeEventAggregator();

        // Captured once. IsCompatibleForPrivacy compares against it and returns false while it is
        // null.
        _currentScVersion = roleInformationService.SecurityCenterVersion;
    }

    /// <summary>
    /// Combined with the recorder's CanManuallyRecord to decide the recording option's CanUse.
    /// </summary>
    protected abstract bool CanUseRecordingOption { get; }

    public override bool SupportsLandscape => true;
    public IActionCommand GoBackCommand { get; set; }

    /// <summary>
    /// Set true when a successful snapshot-processed event arrives; nothing in this class resets
    /// it.
    /// </summary>
    public bool IsSnapshotStarted
    {
        get => _isSnapshotStarted;
        set => SetProperty(ref _isSnapshotStarted, value);
    }

    public bool IsTopBarVisible
    {
        get => _isTopBarVisible;
        set => SetProperty(ref _isTopBarVisible, value);
    }

    /// <summary>
    /// Assigning a new value runs OnPlayerControlsSet, which attaches the handler and pushes the
    /// extra options.
    /// </summary>
    public IVideoPlayerControlsViewModel? PlayerControls
    {
        get => _playerControlsViewModel;
        set => SetProperty(ref _playerControlsViewModel, value, OnPlayerControlsSet);
    }

    /// <summary>
    /// The change callback dereferences PlayerControls, so the controls must be set before
    /// fullscreen changes. Entering fullscreen hides both the controls and the top bar; leaving it
    /// shows both again.
    /// </summary>
    public bool IsFullscreen
    {
        get => _isFullscreen;
        set => SetProperty(ref _isFullscreen, value, () =>
                                                     {
                                                         PlayerControls!.AreControlsVisible = !_isFullscreen;
                                                         IsTopBarVisible = !_isFullscreen; 
                                                     });
    }

    /// <summary>
    /// Each change re-evaluates CanUse for the snapshot, bookmark and privacy options.
    /// </summary>
    public bool IsACameraRunning
    {
        get => _isACameraRunning;
        set => SetProperty(ref _isACameraRunning, value, OnIsACameraRunningChanged);
    }

    /// <summary>
    /// Example: version 5.12.1 or 5.13.0 gives true. 5.12.0, or a two-part 5.12 whose missing build
    /// counts as lower, gives false. A null version gives false.
    /// </summary>
    public bool IsCompatibleForPrivacy
    {
        get
        {
            if (_currentScVersion is not null)
            {
                return _currentScVersion >= _5121scVersion;
            }
            return false;
        }
    }

    /// <summary>
    /// Forwards to the privacy option, so setting it also updates the option's label.
    /// OnVideoClientBuilt reads this value for each new video client.
    /// </summary>
    public bool IsPrivacyProtected
    {
        get => _privacyProtectVideoPlayerOption.IsPrivacyProtected;
        set => _privacyProtectVideoPlayerOption.IsPrivacyProtected = value;
    }

    /// <summary>
    /// The base denies bookmark, snapshot and privacy toggling; derived pages override these to
    /// allow them.
    /// </summary>
    protected virtual bool CanAddBookmark => false;
    protected virtual bool CanTakeSnapshot => false;
    protected virtual bool CanTogglePrivacy => false;

    /// <summary>
    /// Base initialization runs first, then the derived page loads its cameras from the same
    /// parameters.
    /// </summary>
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        await RequestCamerasFromNavigation(parameters);
    }

    /// <summary>
    /// True while the page is the one shown: from navigating to it until navigating away.
    /// </summary>
    protected bool IsDisplayed { get; private set; }

    /// <summary>
    /// Keeps the screen awake while the page is displayed; desktop is skipped in
    /// SetShouldKeepScreenOn.
    /// </summary>
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        IsDisplayed = true;
        SetShouldKeepScreenOn(true);
    }

    /// <summary>
    /// Releases the keep-screen-on request when the page stops being displayed.
    /// </summary>
    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();
        IsDisplayed = false;
        SetShouldKeepScreenOn(false);
    }

    public override void OnDeviceDisplayInfoChanged(DisplayInfo displayInfo)
    {
        base.OnDeviceDisplayInfoChanged(displayInfo);

        // Outside PTZ mode the top bar is left as it is. In PTZ mode, landscape hides it and
        // portrait shows it.
        if ((PlayerControls?.IsInPtzMode ?? false))
        {
            if (IsLandscape)
            {
                IsTopBarVisible = false;
            }
            else
            {
                IsTopBarVisible = true;
            }
        }
        
        // The snapshot control follows orientation both ways; the bookmark control can only gain
        // control status here.
        TakeSnapshotOption.ShowAsControl = IsLandscape;
        AddBookmarkOption.ShowAsControl = AddBookmarkOption.ShowAsControl || IsLandscape;
    }

    /// <summary>
    ///     Method triggered when <see cref="PlayerControls" /> changes values.
    /// </summary>
    protected virtual void OnPlayerControlsSet()
    {
        // Assumes the new value is non-null. The recording state is copied from the option last
        // because the recorder may have been set before the controls existed, and SetVideoRecorder
        // only updates controls that are already present.
        SubscribePlayerControls();
        PlayerControls!.SetExtraOptions(BuildVideoExtraOptions());
        PlayerControls.IsRecording = _recordingOption!.IsRecording;
    }

    /// <summary>
    /// Derived pages can override this to react further but should call the base so the three
    /// options stay current.
    /// </summary>
    protected virtual void OnIsACameraRunningChanged()
    {
        ReevaluateCanUseTakeSnapshotCommand();
        ReevaluateCanUseAddBookmarkCommand();
        ReevaluateCanUseTogglePrivacyCommand();
    }

    /// <summary>
    /// Hook called right after the PropertyChanged handler is attached to the controls.
    /// </summary>
    protected virtual void OnSubscribedToControls()
    {
    }

    /// <summary>
    /// Hook called right after the PropertyChanged handler is removed from the controls.
    /// </summary>
    protected virtual void OnUnsubscribedFromControls()
    {
    }

    private void SetShouldKeepScreenOn(bool shouldKeepScreenOn)
    {
        // Desktop is skipped; elsewhere the MAUI DeviceDisplay.KeepScreenOn flag is set.
        if (_deviceInfoService.DeviceOS == DeviceOS.Desktop)
        {
            return;
        }

        DeviceDisplay.KeepScreenOn = shouldKeepScreenOn;
    }

    private void OnPlayerControlsPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only PTZ mode changes matter. Entering PTZ hides the top bar in landscape; leaving PTZ
        // sets visibility from the fullscreen state.
        if (e.PropertyName == nameof(IVideoPlayerControlsViewModel.IsInPtzMode))
        {
            if (PlayerControls!.IsInPtzMode)
            {
                IsTopBarVisible = !IsLandscape;
            }
            else
            {
                IsTopBarVisible = !IsFullscreen;
            }
        }
    }

    /// <summary>
    /// Registers a change watch on the camera's IsPrivacyProtected field and stores the returned
    /// handle for later removal. The callback ignores entities that are not cameras and otherwise
    /// replaces the captured camera reference with the modified entity.
    /// </summary>
    private async Task SubscribeToCameraEntityPrivacyProtectionFieldChanges(ICameraEntity cameraEntity, CancellationToken cancellationToken = default)
    {
        var handle =  await _entityCacheTask.DetectFieldChangeAsync<bool>(() => cameraEntity.IsPrivacyProtected,
            (modifiedEntity, _, _) =>
            {
                if (modifiedEntity is not ICameraEntity modifiedCameraEntity)
                {
                    return Task.CompletedTask;
                }

                cameraEntity = modifiedCameraEntity;
                return Task.CompletedTask;
            });

        // Stored so UnsubscribeToCameraEntityFieldChanged can clear each detection.
        _fieldDetectionHandles.Add(handle);
    }

    private void SubscribeEventAggregator()
    {
        _appLifecycleEvent.Subscribe(ProcessAppLifecycleEvent);
        // Snapshot results are delivered on the main thread, where the handler updates the bound
        // IsSnapshotStarted.
        _videoSnapshotProcessedEvent.Subscribe(OnVideoSnapshotProcessedEventReceived, EventThreadOption.Main);
        _videoClientBuiltResponseEvent.Subscribe(OnVideoClientBuilt);
    }

    private void UnsubscribeEventAggregator()
    {
        _appLifecycleEvent.Unsubscribe();
        _videoSnapshotProcessedEvent.Unsubscribe();
        _videoClientBuiltResponseEvent.Unsubscribe();
    }

    /// <summary>
    /// The derived page decides whether the built client concerns it. If so, the client receives
    /// the current privacy state; a payload with a null VideoClient is skipped.
    /// </summary>
    private void OnVideoClientBuilt(VideoClientBuiltResponsePayload payload)
    {
        if (ShouldActivatePrivacyProtection(payload))
        {
            payload.VideoClient?.SetIsPrivacyProtected(IsPrivacyProtected);
        }
    }

    protected abstract bool ShouldActivatePrivacyProtection(BroadcastEvents.VideoClientBuiltResponsePayload payload);

    /// <summary>
    /// A failed snapshot leaves IsSnapshotStarted unchanged.
    /// </summary>
    private void OnVideoSnapshotProcessedEventReceived(bool success)
    {
        if (success)
        {
            IsSnapshotStarted = true;
        }
    }

    private void ExecuteGoBackCommand()
    {
        // Navigation is started without awaiting; FireAndForget takes the task.
        NavigationService.GoBackAsync(true).FireAndForget();
    }

    protected abstract void ExecuteDebugInfoCommand();
    protected abstract void ExecuteAddBookmarkCommand();

    protected abstract Task RequestCamerasFromNavigation(NavigationParameters navParameters);

    /// <summary>
    /// Attaches only when controls exist; UnsubscribePlayerControls mirrors this.
    /// </summary>
    private void SubscribePlayerControls()
    {
        if (PlayerControls != null)
        {
            PlayerControls.PropertyChanged += OnPlayerControlsPropertyChanged;
            OnSubscribedToControls();
        }
    }

    protected abstract void ExecuteTakeSnapshotCommand();

    /// <summary>
    /// The direction comes from the option's state, not the recorder's. The option itself changes
    /// only when the recorder raises IsRecordingChanged, which OnIsRecordingChanged handles.
    /// </summary>
    private async void ToggleRecording()
    {
        var shouldRecord = !_recordingOption.IsRecording;
        await (shouldRecord 
            ? _videoRecorder!.StartRecordingAsync() 
            : _videoRecorder!.StopRecordingAsync());
    }

    /// <summary>
    /// Flipping the option raises its Name change, so the label switches between activate and
    /// deactivate.
    /// </summary>
    protected virtual void TogglePrivacy()
    {
        _privacyProtectVideoPlayerOption.IsPrivacyProtected = !_privacyProtectVideoPlayerOption.IsPrivacyProtected;
    }

    private void UnsubscribePlayerControls()
    {
        if (PlayerControls != null)
        {
            PlayerControls.PropertyChanged -= OnPlayerControlsPropertyChanged;
            OnUnsubscribedFromControls();
        }
    }

    /// <summary>
    /// Keeps the option's label and the controls in step with the recorder's own recording state.
    /// </summary>
    private void OnIsRecordingChanged(object? sender, bool isRecording)
    {
        _recordingOption.IsRecording = isRecording;
        if (PlayerControls != null)
            PlayerControls.IsRecording = isRecording;
    }

    /// <summary>
    /// Both the recorder and the page must allow manual recording. Example: recorder true and
    /// CanUseRecordingOption false gives CanUse false.
    /// </summary>
    private void OnCanManuallyRecordChanged(object? sender, bool canManuallyRecord)
    {
        _recordingOption.CanUse = canManuallyRecord && CanUseRecordingOption;
    }

    private void ProcessAppLifecycleEvent(AppLifeCycleStep step)
    {
        // Only the pause step acts, so returning to the foreground leaves protection on until the
        // user toggles it.
        if (step == AppLifeCycleStep.OnPause)
        {
            _privacyProtectVideoPlayerOption.IsPrivacyProtected = true; //Set the privacy mode as true whenever the app moves to background
        }
    }

    /// <summary>
    /// Adds the cameras to the entity monitor, then subscribes each camera's privacy field. A
    /// failure for one camera is logged inside its own callback, and once the token is cancelled,
    /// cameras not yet started are skipped.
    /// </summary>
    protected Task SubscribeToCameraEntityFieldChanges(IEnumerable<ICameraEntity> cameraEntities, CancellationToken cancellationToken = default)
    {
        // Materialises the sequence once, reusing it when it is already an array, because it is
        // used twice below.
        var cameraEntitiesArray = cameraEntities as ICameraEntity[] ?? cameraEntities.ToArray();

        _entityCacheTask.AddEntitiesAsync(cameraEntitiesArray);

        return cameraEntitiesArray.AwaitOrCancelAsync(async cameraEntity =>
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            try
            {
                await SubscribeToCameraEntityPrivacyProtectionFieldChanges(cameraEntity,
                    cancellationToken);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "An error has occurred subscribing camera entity {cameraEntityName} for field changes",
                    cameraEntity.Name);
            }
        });
    }

    protected async Task UnsubscribeToCameraEntityFieldChanged()
    {
        // Copies the handles and empties the bag before clearing, so each copied handle is cleared
        // once by this call. Failures are logged, not thrown.
        var fieldDetectionHandles = _fieldDetectionHandles.ToList();
        _fieldDetectionHandles.Clear();
        
        await fieldDetectionHandles.AwaitOrCancelAsync(handle => _entityCacheTask.ClearAllDetectionAsync(handle))
            .OnException(ex => Logger.LogError(ex, "An error has occurred unsubscribing camera entity from field changes"));
    }

    /// <summary>
    /// The list order is the order handed to PlayerControls. The privacy option is appended only
    /// when the feature flag is on; overrides can add or remove entries.
    /// </summary>
    protected virtual IList<IVideoPlayerExtraOptions> BuildVideoExtraOptions()
    {
        var result = new List<IVideoPlayerExtraOptions>
        {
            AddBookmarkOption,
            DebugInfoOption,
            TakeSnapshotOption,
            _recordingOption
        };

        if (IsPrivacyProtectionEnabled)
        {
            result.Add(_privacyProtectVideoPlayerOption);
        }

        return result;
    }

    protected void ReevaluateCanUseTakeSnapshotCommand()
    {
        // A snapshot needs both the page's permission and a running camera. Example:
        // CanTakeSnapshot true with no camera running gives false.
        TakeSnapshotOption.CanUse = CanTakeSnapshot && IsACameraRunning;
    }

    protected void ReevaluateCanUseAddBookmarkCommand()
    {
        // Unlike snapshot and privacy, the bookmark option does not depend on a running camera.
        AddBookmarkOption.CanUse = CanAddBookmark;
    }

    protected void ReevaluateCanUseTogglePrivacyCommand()
    {
        // Privacy toggling, like snapshots, needs both the page's permission and a running camera.
        _privacyProtectVideoPlayerOption.CanUse = CanTogglePrivacy && IsACameraRunning;
    }

    protected void SetVideoRecorder(IVideoRecorder? videoRecorder)
    {
        // A null recorder is ignored and keeps any previous one. Otherwise the option and controls
        // are synced from the recorder before its change events are handled; Destroy removes these
        // handlers.
        if (videoRecorder is null) return;
        _videoRecorder = videoRecorder;
        _recordingOption.IsRecording = _videoRecorder!.IsRecording;
        _recordingOption.CanUse = _videoRecorder.CanManuallyRecord && CanUseRecordingOption;
        _videoRecorder.CanManuallyRecordChanged += OnCanManuallyRecordChanged;
        _videoRecorder.IsRecordingChanged += OnIsRecordingChanged;

        if (PlayerControls != null)
        {
            PlayerControls.IsRecording = _videoRecorder.IsRecording;
        }
    }

    protected override void Destroy(bool destroying)
    {
        // Cleanup runs only when destroying. It removes the recorder handlers, then the event
        // subscriptions and the controls handler, starts clearing camera field watches without
        // awaiting (only when privacy is enabled), and finally disposes the entity monitor.
        if (destroying)
        {
            if (_videoRecorder != null)
            {
                _videoRecorder.CanManuallyRecordChanged -= OnCanManuallyRecordChanged;
                _videoRecorder.IsRecordingChanged -= OnIsRecordingChanged;
                _videoRecorder = null;
            }

            UnsubscribeEventAggregator();

            if (PlayerControls != null)
            {
                UnsubscribePlayerControls();
            }

            if (IsPrivacyProtectionEnabled)
            {
                UnsubscribeToCameraEntityFieldChanged().FireAndForget();
            }

            _entityCacheTask.Dispose();
        }
        base.Destroy(destroying);
    }

    private bool _isSnapshotStarted;
    private IVideoPlayerControlsViewModel? _playerControlsViewModel;
    private bool _isFullscreen;
    private bool _isACameraRunning;
    
    /// <summary>
    /// Option whose label switches between the start and stop recording texts. Setting IsRecording
    /// raises a Name change so bound views refresh the label.
    /// </summary>
    private class RecordVideoPlayerOption : VideoPlayerOptionModel
    {
        private bool _isRecording;
        private readonly string _startRecordingOption = STR_START_RECORDING;
        private readonly string _stopRecordingOption = STR_STOP_RECORDING;

        public override string? Name
        {
            get => IsRecording! ? _stopRecordingOption : _startRecordingOption;
            set => base.Name = value;
        }

        public bool IsRecording
        {
            get => _isRecording;
            set => SetProperty(ref _isRecording, value, () => RaisePropertyChanged(nameof(Name)));
        }
    }

    /// <summary>
    /// Option whose label offers the opposite action: while protected it shows the deactivate text,
    /// otherwise the activate text.
    /// </summary>
    private class PrivacyProtectVideoPlayerOption : VideoPlayerOptionModel
    {
        private readonly string _turnOnPrivacyProtectionLabel = STE_MENU_ITEM_ACTIVATEPRIVACYPROTECTION;
        private readonly string _turnOffPrivacyProtectionLabel = STE_MENU_ITEM_DEACTIVATEPRIVACYPROTECTION;
        /// <summary>
        /// Starts protected, which gives the page's initial privacy state.
        /// </summary>
        private bool _isPrivacyProtected = true;

        public override string? Name
        {
            get => IsPrivacyProtected ? _turnOffPrivacyProtectionLabel : _turnOnPrivacyProtectionLabel;
            set => base.Name = value;
        }

        public bool IsPrivacyProtected
        {
            get => _isPrivacyProtected;
            set => SetProperty(ref _isPrivacyProtected, value, () => RaisePropertyChanged(nameof(Name)));
        }
    }
}
