/*
 * Backs the in-call control panel. It mirrors camera, microphone and speakerphone state from their
 * services and exposes commands for hold, unhold, mute, keypad, speaker, transfer and door unlock.
 * A one-second timer re-notifies the call start time. Initialization copies call info into these
 * properties, starts the timer, then looks up the first door attached to the caller's extension
 * and that door's name. An unlock action arrives through an event from the external module
 * service, and speakerphone changes from the controller flow back through another event. Destroy
 * detaches these handlers and disposes the timer, the video view model and the unlock action.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using System.Windows.Input;
using ITimer = Lantedor.Mobile.Core.Timers.ITimer;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels;

public sealed class CallOngoingControlViewModel : CallContentViewModel, ICallMenu
{
    #region Private Members

    private readonly ILogger _logger;
    private readonly IThreadService _threadService;
    private readonly IWebRtcCameraTrackControllerService _webRtcCameraService;
    private readonly IWebRtcMicrophoneService _microphoneService;
    private readonly IExternalModuleActionService<SipeliaDoorRequestContext> _externalModuleService;
    private readonly IAttachedEntitiesService _attachedEntitiesService;
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IToastMessageService _toastMessageService;
    private readonly IToastMessageService _messageService;
    private readonly ISpeakerphoneController _speakerphoneController;
    private readonly ITimer _timerUpdater;

    private bool _isKeypadVisible;
    private bool _isSpeakerphoneOn;
    private bool _hasAssociatedDoor;
    private DateTime _callUtcStartTime;
    /// <summary>
    /// This is assigned only from outside through the DualVideoControlViewModel property, so it can
    /// still be null; InitializeAsync, the IsCameraMuted callback and Destroy all check for that.
    /// </summary>
    private IDualVideoControlViewModel _dualVideoControlViewModel;
    private bool _isCameraMuted;
    private bool _isMicrophoneMuted;
    private Guid _associatedDoorId;
    private string? _associatedDoorName;
    private IExternalModuleAction<SipeliaDoorRequestContext>? _unlockDoorAction;
    #endregion

    #region Public Properties

    public bool IsKeypadVisible
    {
        get => _isKeypadVisible;
        set
        {
            SetProperty(ref _isKeypadVisible, value);
        }
    }

    public bool IsSpeakerphoneOn
    {
        get => _isSpeakerphoneOn;
        set => SetProperty(ref _isSpeakerphoneOn, value);
    }

    public DateTime CallUtcStartTime
    {
        get => _callUtcStartTime;
        set => SetProperty(ref _callUtcStartTime, value);
    }

    public IDualVideoControlViewModel DualVideoControlViewModel
    {
        get => _dualVideoControlViewModel;
        set => SetProperty(ref _dualVideoControlViewModel, value);
    }

    public bool HasAssociatedDoor
    {
        get => _hasAssociatedDoor;
        set
        {
            SetProperty(ref _hasAssociatedDoor, value);
        }
    }

    public bool IsCameraMuted
    {
        get => _isCameraMuted;
        // The callback given to SetProperty keeps the local camera preview in step with the new
        // value: muted hides it and unmuted shows it. Nothing is done if the video view model is
        // missing or destroyed.
        set => SetProperty(ref _isCameraMuted,
            value,
            () =>
            {
                if (_dualVideoControlViewModel is null || _dualVideoControlViewModel.IsDestroyed)
                {
                    // Not supposed to happen, but just to avoid a potential crash if the
                    // controller is intentionally raising the event after being destroyed.
                }
                else
                {
                    _dualVideoControlViewModel.ShowLocalCamera(!_isCameraMuted);
                }
            });
    }

    public bool IsMicrophoneMuted
    {
        get => _isMicrophoneMuted;
        set => SetProperty(ref _isMicrophoneMuted, value);
    }

    public Guid AssociatedDoorId
    {
        get => _associatedDoorId;
        // HasAssociatedDoor is derived here rather than set on its own: Guid.Empty means no door,
        // so assigning Guid.Empty clears it and any other id sets it.
        set => SetProperty(ref _associatedDoorId,
            value,
            () => HasAssociatedDoor = value != Guid.Empty);
    }

    public IExternalModuleAction<SipeliaDoorRequestContext>? UnlockDoorAction
    {
        get => _unlockDoorAction;
        set => SetProperty(ref _unlockDoorAction, value);
    }

    public ICommand HoldCommand { get; private init; }

    public ICommand UnholdCommand { get; private init; }

    public ICommand MuteCameraCommand { get; private init; }

    public ICommand MuteMicrophoneCommand { get; private init; }

    public ICommand ToggleKeypadCommand { get; private init; }

    public ICommand ToggleSpeakerCommand { get; private init; }

    public ICommand TransferCommand { get; private init; }

    public ICommand UnlockDoorCommand { get; private init; }

    #endregion

    public CallOngoingControlViewModel(
        IThreadService threadService,
        ICallService callService,
        IAttachedEntitiesService attachedEntitiesService,
        ISpeakerphoneController speakerphoneController,
        IWebRtcCameraTrackControllerService webRtcCameraTrackControllerService,
        IWebRtcMicrophoneService microphoneService,
        IExternalModuleActionService<SipeliaDoorRequestContext> externalModuleService,
        IToastMessageService toastMessageService,
        IWorkspaceSecurityCenterClient scClient,
        ITimer timer,
        INavigateOutOfCallService goBackFromCallService,
        IToastMessageService messageService,
        ILogger<CallOngoingControlViewModel> logger,
        ICommandBuilder commandBuilder) : base(callService, goBackFromCallService, commandBuilder)
    {
        _logger = logger;
        _threadService = threadService;

        _webRtcCameraService = webRtcCameraTrackControllerService;
        _microphoneService = microphoneService;

        _attachedEntitiesService = attachedEntitiesService;
        _toastMessageService = toastMessageService;
        _scClient = scClient;

        _externalModuleService = externalModuleService;
        _externalModuleService.ExternalModuleActionsInitOrAdded += OnExternalModuleActionsInitOrAdded;

        _speakerphoneController = speakerphoneController;
        _speakerphoneController.SpeakerphoneStateChanged += OnSpeakerphoneStateChanged;

        _messageService = messageService;

        // Every command is built the same way from its handler through the base class helper;
        // handlers that finish synchronously return Task.CompletedTask to fit that signature.
        TransferCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandTransferExecuteAsync);
        HoldCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandHoldExecuteAsync);
        UnholdCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandUnholdExecuteAsync);
        ToggleKeypadCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandToggleKeypadExecuteAsync);
        ToggleSpeakerCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandToggleSpeakerExecuteAsync);
        MuteCameraCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandMuteCameraExecuteAsync);
        MuteMicrophoneCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandMuteMicrophoneExecuteAsync);
        UnlockDoorCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandUnlockDoorExecuteAsync);

        _timerUpdater = timer;
        _timerUpdater.Interval = TimeSpan.FromMilliseconds(1000);
        _timerUpdater.OnIntervalElapsed += OnTimerElapsed;
    }

    /// <summary>
    /// This reads the current value from the controller instead of the event args, so
    /// IsSpeakerphoneOn ends up matching the controller even after a local toggle.
    /// </summary>
    private void OnSpeakerphoneStateChanged(object? _, EventArgs __) => IsSpeakerphoneOn = _speakerphoneController.IsSpeakerphoneOn;

    /// <summary>
    /// Only the first action of each batch is kept, and each batch replaces the previous one; an
    /// empty batch sets UnlockDoorAction to null.
    /// </summary>
    private void OnExternalModuleActionsInitOrAdded(object? sender, IEnumerable<IExternalModuleAction<SipeliaDoorRequestContext>> e) => UnlockDoorAction = e.FirstOrDefault();

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        // CallInfo is read only after the base initialization has completed.
        await base.InitializeAsync(parameters);
        DualVideoControlViewModel?.UpdateAllVideosInCall(CallInfo);

        CallUtcStartTime = CallInfo.UtcStartTime;

        // Without video support the camera counts as muted whatever the camera service says. When
        // this changes the value, the IsCameraMuted callback also hides the local preview.
        IsCameraMuted = CallInfo.IsVideoAvailable ? _webRtcCameraService.IsMuted : true;


        IsMicrophoneMuted = _microphoneService.IsMuted;
        IsSpeakerphoneOn = _speakerphoneController.IsSpeakerphoneOn;

        // The timer starts before the door lookups are awaited, so the call clock runs while those
        // requests are pending.
        _timerUpdater.Start();

        var attachedDoorIds = await _attachedEntitiesService.GetAttachedDoors(CallInfo.OtherSide.Extension);
        // FirstOrDefault yields Guid.Empty when no door is attached, which leaves
        // HasAssociatedDoor false and skips the name lookup; with several doors only the first is
        // used.
        AssociatedDoorId = attachedDoorIds.FirstOrDefault();

        if (AssociatedDoorId != Guid.Empty)
        {
            IDoorEntity? door = await _scClient.GetEntityAsync<IDoorEntity>(AssociatedDoorId);
            // This stays null if the entity is not found, and the unlock toast then shows an empty
            // name inside its quotes.
            _associatedDoorName = door?.Name;
        }
    }

    private Task TransferCallAsync()
    {
        return Task.CompletedTask;
    }

    private Task OnCommandTransferExecuteAsync() => TransferCallAsync();

    private Task OnCommandMuteMicrophoneExecuteAsync()
    {
        // The property flips first and the service is handed the new value; for example, unmuted
        // becomes true and then MuteTrack(true) is called.
        IsMicrophoneMuted = !IsMicrophoneMuted;
        _microphoneService.MuteTrack(IsMicrophoneMuted);
        return Task.CompletedTask;
    }

    private async Task OnCommandUnlockDoorExecuteAsync()
    {
        try
        {
            // toast immediately
            _toastMessageService.DisplayLongToast($"Sending request to unlock \"{_associatedDoorName}\"");

            // If no unlock action has been received yet, only the toast appears and nothing is
            // sent.
            if (UnlockDoorAction is not null)
            {
                // This uses the door id stored at initialization, not a fresh lookup, so that door
                // is the one the request targets.
                await UnlockDoorAction.Command.ExecuteAsync(new SipeliaDoorRequestContext { DoorId = _associatedDoorId });
            }
        }
        catch
        {
            // Any failure shows a second toast and is rethrown, so the caller of the command still
            // sees the exception.
            _toastMessageService.DisplayLongToast("Unable to complete unlock door request");
            throw;
        }
    }

    private Task OnCommandHoldExecuteAsync() => CallService.HoldAsync(CallInfo.Id);

    private Task OnCommandUnholdExecuteAsync() => CallService.UnholdAsync(CallInfo.Id);

    private Task OnCommandToggleKeypadExecuteAsync()
    {
        IsKeypadVisible = !IsKeypadVisible;
        return Task.CompletedTask;
    }

    private Task OnCommandToggleSpeakerExecuteAsync()
    {
        // The local value changes at once; if the controller then raises its state event,
        // OnSpeakerphoneStateChanged overwrites it with the controller's own state.
        IsSpeakerphoneOn = !IsSpeakerphoneOn;
        _speakerphoneController.SetSpeakerphone(IsSpeakerphoneOn);
        return Task.CompletedTask;
    }

    private Task OnCommandMuteCameraExecuteAsync()
    {
        // On devices without video, the mute state and camera track are left untouched, and a
        // short toast is the only effect.
        if (!CallInfo.IsVideoAvailable)
        {
            _messageService.DisplayShortToast("Sending video is not supported for your device");
            return Task.CompletedTask;
        }
        else
        {
            IsCameraMuted = !IsCameraMuted;
            _webRtcCameraService.MuteTrack(IsCameraMuted);
            return Task.CompletedTask;
        }
    }

    protected override void Destroy(bool destroying)
    {
        try
        {
            // Handlers are detached before their sources are disposed. All cleanup sits in try, so
            // a throw here is logged while base.Destroy still runs in finally.
            if (destroying)
            {
                _dualVideoControlViewModel?.Destroy();
                _timerUpdater.OnIntervalElapsed -= OnTimerElapsed;
                _timerUpdater.Dispose();

                _externalModuleService.ExternalModuleActionsInitOrAdded -= OnExternalModuleActionsInitOrAdded;
                _unlockDoorAction?.Dispose();


                _speakerphoneController.SpeakerphoneStateChanged -= OnSpeakerphoneStateChanged;
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured while destroying");
        }
        finally
        {
            base.Destroy(destroying);
        }
    }

    private void OnTimerElapsed(object? sender, TimerElapsedEventArgs e)
    {
        _threadService.InvokeOnMainThread(() =>
        {
            // A tick marshalled to the main thread may run after Destroy, so it returns early
            // instead of notifying.
            if (IsDestroyed)
            {
                return;
            }

            RaisePropertyChanged(nameof(CallUtcStartTime));
        });
    }
}
