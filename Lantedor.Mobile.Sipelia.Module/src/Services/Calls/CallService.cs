/*
 * Manages a single current call at a time: it sets up outgoing and incoming calls, reports their
 * progress to the native call layer, opens the call page, and tears them down. An outgoing call is
 * created by the factory and shown at once, then needs native approval before it launches. An
 * incoming call first reserves its ID with the native layer, is created with a mode taken from the
 * SDP offer, and is answered only after native approval (skipped for VoIP push) and navigation.
 * The _activeCall field is the shared state: each public operation matches against its call ID,
 * and TearDownCall clears it and resets the app call state. State changes from the call, native
 * hold, unhold and hang-up actions, and sign-out events all lead back into these same paths.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Notifications;
using static Lantedor.Mobile.Sipelia.Data.Pages;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Pages.ViewModels;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.UI;
using Lantedor.Resources;
using Lantedor.Workspace.Events;
using Microsoft.Extensions.Logging;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

/// <summary>
/// Handle an <see cref="ICall"/> implementation.
/// </summary>
internal class CallService: ICallService, IAsyncDisposable
{
    /// <summary>
    /// The current call. It is replaced when a new call is created and set to null by TearDownCall
    /// only when the call being torn down has the same ID. A completed call can stay here, and
    /// CanStartCall treats that as free.
    /// </summary>
    private ICall? _activeCall;
    private readonly ILogger _logger;
    private readonly INavigationService _navigationService;
    private readonly ICallFactory _callFactory;
    private readonly INativeCallService _nativeCallService;
    private readonly IAppCallStateService _appCallStateService;
    private readonly IToastMessageService _toastMessageService;
    private readonly IThreadService _threadService;
    private readonly IGlobalToolbarService _globalToolbarService;
    private readonly UserSignInStatusUpdateEvent _userSignInStatusUpdateEvent;
    private readonly IDeviceInfoService _deviceInfoService;
    private readonly ICommandBuilder _commandBuilder;
    private readonly ISDPCallModeResolutionService _sdpCallModeResolutionService;

    public event CallStateChangedHandler? CallStateChanged;
    public event VideoStreamTrackChangedHandler? VideoStreamTrackChanged;

    public CallService(ILogger<ICallService> logger,
                       INavigationService navigationService,
                       ICallFactory callFactory,
                       INativeCallService nativeCallService,
                       IAppCallStateService appCallStateService,
                       IToastMessageService toastMessageService,
                       IThreadService threadService,
                       IGlobalToolbarService globalToolbarService,
                       UserSignInStatusUpdateEvent userSignInStatusUpdateEvent,
                       IDeviceInfoService deviceInfo,
                       ICommandBuilder commandBuilder,
                       ISDPCallModeResolutionService sdpCallModeResolutionService)
    {
        _logger = logger;
        _navigationService = navigationService;
        _callFactory = callFactory;
        _appCallStateService = appCallStateService;
        _toastMessageService = toastMessageService;
        _threadService = threadService;
        _globalToolbarService = globalToolbarService;

        _nativeCallService = nativeCallService;
        // This handler stays attached for the life of the service and is removed in DisposeAsync.
        // The handler itself ignores actions whose call ID is not the active call's.
        _nativeCallService.CallActionReceived += OnNativeCallActionReceived;

        _userSignInStatusUpdateEvent = userSignInStatusUpdateEvent;
        // A Disconnected sign-in status tears down any unfinished call. The subscription is
        // released in DisposeAsync.
        _userSignInStatusUpdateEvent.Subscribe(OnUserSignInStatusUpdateEvent);

        _deviceInfoService = deviceInfo;
        _commandBuilder = commandBuilder;
        _sdpCallModeResolutionService = sdpCallModeResolutionService;
    }

    /// <inheritdoc/>
    public bool HasActiveCall()
    {
        // A call counts as active only when one exists and its state is not completed. A finished
        // call still held in _activeCall returns false.
        return !CanStartCall();
    }

    /// <inheritdoc/>
    public CallInfo? GetActiveCallInfo()
    {
        return _activeCall?.ToCallInfo();
    }

    /// <inheritdoc/>
    public async Task HangUpAsync(Guid callId)
    {
        // The null-conditional comparison is false when there is no call, so a missing or
        // mismatched ID does nothing and logs nothing, unlike HoldAsync and UnholdAsync.
        if (_activeCall?.CallId == callId)
        {
            await _activeCall.HangupAsync();
        }
    }

    /// inheritdoc
    public Task<bool> HoldAsync(Guid callId)
    {
        if (_activeCall != null && _activeCall.CallId == callId)
        {
            return _activeCall.HoldAsync();
        }

        // A mismatch is reported as a completed false task rather than an exception, so
        // native-action callers always get a Task they can observe.
        _logger.LogError("Couldn't hold call with id: {CallID}", callId);
        return Task.FromResult(false);
    }

    /// inheritdoc
    public Task<bool> UnholdAsync(Guid callId)
    {
        if (_activeCall != null && _activeCall.CallId == callId)
        {
            return _activeCall.UnholdAsync();
        }

        _logger.LogError("Couldn't unhold call with id : {CallID}", callId);
        return Task.FromResult(false);
    }

    /// <summary>
    /// Start a new call.
    /// </summary>
    /// <param name="calleeExtension">The extension to call.</param>
    /// <param name="callMode">The call mode of the call to create</param>
    /// <returns>`true/false` depending on initiation result.</returns>
    public async Task<bool> StartCallAsync(int calleeExtension, CallMode callMode)
    {
        // Prevent two simultaneous calls
        if (!CanStartCall())
        {
            return false;
        }
        // A null result is treated as failure without teardown. Nothing has been subscribed,
        // navigated to or reported natively yet.
        var newCall = await _callFactory.CreateCallAsync(calleeExtension, callMode);
        if (newCall is null)
        {
            return false;
        }

        // The handlers are detached from the previous call, which is null or completed because
        // CanStartCall passed. Its later events then no longer reach OnCallStateChanged.
        UnsubscribeFromCall(_activeCall);

        SubscribeToCall(newCall);

        _activeCall = newCall;
        // On the outgoing path the call page and toolbar icon appear before native approval.
        // Failures after this point therefore pass false to TearDownCall, so the reason is set on
        // the call rather than shown as a toast.
        await NavigateToCallAsync(_activeCall, true);

        // When OtherSide is null, the name is null and the extension falls back to 0.
        var placeCallResult = await _nativeCallService.RequestOutgoingCallAsync(newCall.CallId,
                                                                                new WebRtcCallDetails(newCall.CallId,
                                                                                                      newCall.OtherSide?.Name,
                                                                                                      newCall.OtherSide?.Extension ?? 0,
                                                                                                      true,
                                                                                                      callMode));
        _logger.LogInformation("Request outgoing call request. Details - Message: {CallOutgoingResultMessage}, Code : {CallOutgoingResultCode}, Call:{ActiveCall}", placeCallResult.Message, placeCallResult.Code, _activeCall);
        // Unlike the other non-approved codes, CallBeingEnded returns false here without calling
        // TearDownCall.
        if (placeCallResult.Code == OutgoingCallResponseCode.CallBeingEnded)
        {
            _logger.LogWarning("Call is already being ended. Details - Call ID: {ActiveCall}, Response Message: {ResponseMessage}, Response Code: {ResponseStatusCode}.", _activeCall, placeCallResult.Message, placeCallResult.Code);
            return false;
        }

        if (placeCallResult.Code != OutgoingCallResponseCode.Approved)
        {
            // Any code other than Approved or CallBeingEnded tears the call down. The native
            // response message is inserted into the localized format string.
            await TearDownCall(newCall,
                               string.Format(ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_WARNING_UNABLE_TO_PLACE_CALL), placeCallResult.Message),
                               false);
            return false;
        }

        try
        {
            // A false return from TryLaunchAsync or any of the exceptions caught below ends in
            // TearDownCall with the toast flag false.
            if (!await _activeCall.TryLaunchAsync())
            {
                await TearDownCall(newCall, ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_ERROR_OCCURED_WHILE_LAUNCHING), false);
                return false;
            }

            // The app switches to the in-call foreground state only after a successful launch, and
            // passes whether local video is being sent.
            _appCallStateService.UpdateCallState(AppCallState.InCallForeground, _activeCall.SendsLocalVideo);

            _logger.LogInformation("Call lauched. Details - {ActiveCall}", _activeCall);
            return true;
        }
        catch (SpecificPeripheralException peripheralEx)
        {
            // The specific peripheral and permission exceptions are caught before the general one.
            // Only the general case is logged; these two only set a reason naming the peripheral
            // or permission.
            await TearDownCall(newCall, $"Unable to create call : access to the {peripheralEx.Peripheral} denied.", false);
        }
        catch (SpecificPermissionNotGrantedException specificPermissionEx)
        {
            await TearDownCall(newCall, $"The permission {specificPermissionEx.RelatedPermission} needs to be allowed.", false);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to Start call. Details - {ActiveCall}", _activeCall);
            await TearDownCall(newCall, ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_ERROR_OCCURED_WHILE_LAUNCHING), false);
        }

        // This line is reached only after one of the catch blocks has torn the call down.
        return false;
    }

    public IMediaStreamTrack? GetVideoStreamTrack(Guid callId)
    {
        // The field is copied into a local so that the ID check and the track read use the same
        // call, even if _activeCall is replaced meanwhile.
        var activeCall = _activeCall;

        // A track is returned only when the ID matches and the call mode is audio and video.
        // Audio-only calls and other IDs get null.
        return activeCall?.CallId == callId && activeCall.CallMode.IsAudioAndVideo() ? activeCall.VideoStreamTrack : null;
    }

    public Task<bool> ProcessVoIPPushNotificationAsync(IncomingVoIPPushCallRequest incomingVoIPPushCallRequest)
    {
        // The push payload is repacked into an ordinary request. Its CallId is passed separately
        // so the app call uses the same ID the native side already reported.
        var incomingCallRequest = new IncomingCallRequest(BridgeId: incomingVoIPPushCallRequest.BridgeId,
                                                          Caller: incomingVoIPPushCallRequest.Caller,
                                                          SdpOffer: incomingVoIPPushCallRequest.SdpOffer);
        return ProcessIncomingCallAsyncInternal(incomingCallRequest, shouldSkipNativeCallPart: true, incomingVoIPPushCallRequest.CallId);
    }

    /// <summary>
    /// Process incoming call request
    /// </summary>
    /// <param name="incomingCallRequest">Incoming call request details</param>
    public Task ProcessIncomingCallAsync(IncomingCallRequest incomingCallRequest) => ProcessIncomingCallAsyncInternal(incomingCallRequest, shouldSkipNativeCallPart: false, callId: Guid.NewGuid());

    private async Task<bool> ProcessIncomingCallAsyncInternal(IncomingCallRequest incomingCallRequest,
                                                              bool shouldSkipNativeCallPart,
                                                              Guid callId)
    {
        if (incomingCallRequest == null)
        {
            _logger.LogWarning("Unexpected value: Received null value as incoming call request data");
            return false;
        }

        // When a call is already active, the request is dropped with false. No identity is
        // reserved and no reject is sent.
        if (!CanStartCall())
        {
            return false;
        }

        // In the case of VoIP push, the call ID must be the same between native and app. This allows us to reserve it ahead of time.
        if (!await _nativeCallService.ReserveIncomingCallIdentity(callId, incomingCallRequest.ToWebRtcConnectionData(callId)))
        {
            return false;
        }

        // The call mode comes from the SDP offer. For example, an offer that yields an
        // audio-and-video mode makes GetVideoStreamTrack return the call's track later.
        var newCall = _callFactory.CreateCall(incomingCallRequest.Caller, callId, _sdpCallModeResolutionService.ResolveCallModeFromSDP(incomingCallRequest.SdpOffer));
        if (newCall == null)
        {
            _logger.LogWarning("Unexpected value: Received null value as new call");
            return false;
        }

        // The new call is subscribed only after it becomes _activeCall, because OnCallStarting and
        // OnCallConnected read _activeCall when its events arrive.
        UnsubscribeFromCall(_activeCall);
        _activeCall = newCall;
        SubscribeToCall(_activeCall);

        // This flag is passed negated as the toast flag in the catch blocks. An error before the
        // call page opens is shown as a toast; after that it is set as the call's error reason,
        // since the page is already shown.
        var navigatedToCall = false;

        try
        {
            var created = await _activeCall.CreateIncomingCallAsync(incomingCallRequest.BridgeId, incomingCallRequest.SdpOffer);
            if (!created)
            {
                // Creation failure comes before any navigation, so the message goes to a toast
                // (true).
                await TearDownCall(newCall, ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_ERROR_CREATION_FAILED), true);
                return false;
            }

            // In the case of VoIP push, native code already called to report new incoming call.
            if (!shouldSkipNativeCallPart)
            {
                var response = await _nativeCallService.RequestIncomingCallAsync(_activeCall.CallId, incomingCallRequest.ToWebRtcConnectionData(newCall.CallId));

                _logger.LogInformation("Request to incoming call returned with details - {ActiveCall}, Response Message: {ResponseMessage}, Response Code: {ResponseStatusCode}", _activeCall, response.Message, response.Code);
                // As on the outgoing path, CallBeingEnded returns false without rejecting or
                // tearing down.
                if (response.Code == IncomingCallResponseCode.CallBeingEnded)
                {
                    _logger.LogWarning("Call is already being ended. Details - Call ID: {ActiveCall}, Response Message: {ResponseMessage}, Response Code: {ResponseStatusCode}.", _activeCall, response.Message, response.Code);
                    return false;
                }

                if (response.Code != IncomingCallResponseCode.Approved)
                {
                    // For other non-approved codes, the remote side is first rejected with a code
                    // mapped from the native response, then the call is torn down with a toast.
                    await _activeCall.RejectAsync(incomingCallRequest.BridgeId, response.Code.ToRejectCode());
                    await TearDownCall(newCall,
                                       string.Format(ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_WARNING_INCOMING_CALL_REQUEST_RESPONDED), response.Message),
                                       true);
                    return false;
                }
            }

            // Unlike outgoing calls, incoming calls open the page and toolbar icon only after
            // native approval, or directly for VoIP push.
            await NavigateToCallAsync(_activeCall, true);
            navigatedToCall = true;

            var answered = await _activeCall.AnswerIncomingCallAsync();
            if (!answered)
            {
                // The page is already open at this point, so false records the failure as the
                // call's error reason instead of a toast.
                await TearDownCall(newCall, ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_ERROR_FAILED_TO_ANSWER), false);
                return false;
            }

            // The in-call foreground state is set only once the call has been answered.
            _appCallStateService.UpdateCallState(AppCallState.InCallForeground, _activeCall.SendsLocalVideo);

            _logger.LogInformation("Call answered. Details - {ActiveCall}", _activeCall);
            return true;
        }
        catch (SpecificPermissionNotGrantedException permissionEx)
        {
            _logger.LogError(permissionEx,
                             "Failed to process Incoming Call. Permission Error while processing Incoming Call with the permission {RelatedPermission} is required. Details - {ActiveCall}",
                             permissionEx.RelatedPermission.ToText(),
                             _activeCall);
            // The !navigatedToCall flag chooses between a toast and the call's error reason
            // depending on how far setup got. The same applies to the two handlers below.
            await TearDownCall(newCall, $"Incoming Call. {permissionEx.RelatedPermission} permission is required.", !navigatedToCall);
        }
        catch (SpecificPeripheralException peripheralException)
        {
            _logger.LogError(peripheralException,
                             "Failed to process Incoming Call. Error with the peripheral: {Peripheral}. Details - {ActiveCall}",
                             peripheralException.Peripheral.ToText(),
                             _activeCall);
            await TearDownCall(newCall, $"Incoming Call. Enable to prepare the {peripheralException.Peripheral.ToText()}", !navigatedToCall);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to process Incoming Call. Details - {ActiveCall}", _activeCall);
            await TearDownCall(newCall, ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_ERROR_ANSWERING_FAILED), !navigatedToCall);
        }

        return false;
    }

    /// <summary>
    /// Navigate to the current call view
    /// </summary>
    [ExcludeFromCodeCoverage]
    public async Task NavigateToActiveCallAsync()
    {
        // The method returns early when there is no call object at all. A completed call still
        // held in _activeCall is navigated to as usual.
        if (_activeCall == null)
        {
            _logger.LogWarning("Attempted to navigate to an active call while there are no active calls. This could be due to a resume operation on IOS.");
            return;
        }

        // Passing false opens the page without adding another toolbar icon.
        await NavigateToCallAsync(_activeCall, false);
    }

    public async ValueTask DisposeAsync()
    {
        // Only an unfinished call is torn down. A completed call still referenced is left as is.
        if (_activeCall != null && !_activeCall.State.IsCompleted())
        {
            // With the default toast flag false, this message becomes the call's error reason.
            await TearDownCall(_activeCall, "Closing call service.");
        }

        _nativeCallService.CallActionReceived -= OnNativeCallActionReceived;
        _userSignInStatusUpdateEvent.Unsubscribe();
    }

    /// <summary>
    /// The order is: show the message, report the end to the native layer, detach handlers,
    /// dispose, then clear _activeCall if the IDs match. Exceptions are logged and not rethrown.
    /// The finally block resets the app call state only when no call remains, and it always removes
    /// the toolbar icon.
    /// </summary>
    private async Task TearDownCall(ICall call, string message, bool shouldDisplayErrorInToast = false)
    {
        try
        {
            // The message goes either to a toast or to the call's error reason, never both. An
            // empty message with the flag false does neither.
            if (shouldDisplayErrorInToast)
            {
                _toastMessageService.DisplayLongToast(message);
            }
            else if (!string.IsNullOrEmpty(message))
            {
                call.SetCallInErrorWithReason(message);
            }

            _nativeCallService.ReportCallEnded(call.CallId);

            // Detaching before DisposeAsync means a state change raised during disposal cannot
            // re-enter OnCallEnded and tear the same call down again.
            UnsubscribeFromCall(call);

            await call.DisposeAsync();

            // Comparing IDs means tearing down an older call does not clear a newer call that has
            // since become active.
            if (call.CallId == _activeCall?.CallId)
            {
                _activeCall = null;
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while tearing down {Message}. Details - {Call}", message, call);
        }
        finally
        {
            // If an exception came before _activeCall was cleared, the field is still set and the
            // app stays in its in-call state.
            if (_activeCall == null)
            {
                _appCallStateService.UpdateCallState(AppCallState.Normal, false);
            }

            _globalToolbarService.RemoveIcon(IconExtension.GetIcon(Icons.Library, true));
        }
    }

    private void OnUserSignInStatusUpdateEvent(UserSignInStatus userSignInStatus)
    {
        var isDisconnectedStateEvent = userSignInStatus == UserSignInStatus.Disconnected;
        if (_activeCall != null && !_activeCall.State.IsCompleted() && isDisconnectedStateEvent)
        {
            // Fire-and-forget is enough here because TearDownCall catches and logs its own
            // exceptions.
            _ = TearDownCall(_activeCall, "User disconnected");
        }
    }

    private void SubscribeToCall(ICall? call)
    {
        if (call is null)
        {
            return;
        }

        call.StateChanged += OnCallStateChanged;
        call.VideoTrackChanged += OnVideoTrackChanged;
    }

    private void UnsubscribeFromCall(ICall? call)
    {
        if (call is null)
        {
            return;
        }

        call.StateChanged -= OnCallStateChanged;
        call.VideoTrackChanged -= OnVideoTrackChanged;
    }

    private void OnVideoTrackChanged(object? sender, IMediaStreamTrack? e)
    {
        // The sender is assumed to be an ICall. Only calls subscribed through SubscribeToCall
        // raise this event.
        VideoStreamTrackChanged?.Invoke((sender as ICall)!.CallId, e);
    }

    private void OnCallStateChanged(object? sender, EventArgs e)
    {
        var call = sender as ICall;
        // Subscribers get the new state before any native report or teardown. An ended call is
        // therefore announced before it is disposed.
        CallStateChanged?.Invoke(call!.CallId, call.ToCallInfo());

        switch (call!.State)
        {
            case CallState.Ringing:
                OnCallStarting(call);
                break;
            // Connecting, and any state not listed, only raises CallStateChanged.
            case CallState.Connecting:
                break;
            case CallState.Ongoing:
                OnCallConnected(call);
                break;
            case CallState.RemotelyHeld:
            case CallState.LocallyHeld:
            case CallState.MutuallyHeld:
                OnCallHeld(call);
                break;
            case CallState.Ended:
            case CallState.Rejected:
            case CallState.Error:
                OnCallEnded(call);
                break;
            default:
                break;
        }
    }

    private void OnCallStarting(ICall? call)
    {
        if (call == null)
        {
            return;
        }

        // Incoming calls are reported as ringing and outgoing ones as dialing. The screen is kept
        // on from this point until OnCallEnded.
        if (_activeCall!.Direction == CallDirection.Incoming)
        {
            _nativeCallService.ReportCallRinging(call.CallId);
        }
        else
        {
            _nativeCallService.ReportCallDialing(call.CallId);
        }

        SetShouldKeepScreenOn(true);
    }

    private void OnCallConnected(ICall? call)
    {
        if (call == null)
        {
            return;
        }

        // The native layer gets the active call's UTC start time so it can show the call's
        // duration from that moment.
        _nativeCallService.ReportCallActive(call.CallId, new VoipCallInfo(startTime: _activeCall!.UtcStartTime));
    }

    private void OnCallHeld(ICall? call)
    {
        if (call == null)
        {
            return;
        }

        _nativeCallService.ReportCallHeld(call.CallId);
    }

    /// <summary>
    /// This method is async void because it is called from a synchronous event handler, so every
    /// exception must be caught here. The finally block releases keep-screen-on even when teardown
    /// fails.
    /// </summary>
    private async void OnCallEnded(ICall? call)
    {
        try
        {
            // Rejected calls get the rejection message; ended and error states share the
            // call-ended message.
            var userMessage = call!.State == CallState.Rejected
                              ? ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_INFO_CALL_REJECTED)
                              : ResourcesProvider.GetString(ResourcesKeys.STE_MESSAGE_INFO_CALL_ENDED);
            await TearDownCall(call, userMessage);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured while cleaning up the finished call: {Call}", call);
        }
        finally
        {
            SetShouldKeepScreenOn(false);
        }
    }

    private void SetShouldKeepScreenOn(bool shouldKeepScreenOn)
    {
        // On iOS this method does nothing; other platforms set DeviceDisplay.KeepScreenOn on the
        // main thread.
        if (_deviceInfoService.DeviceOS == DeviceOS.iOS)
        {
            return;
        }

        // Cannot access DeviceDisplay from non-UI thread on Android.
        _threadService.InvokeOnMainThreadAsync(() =>
        {
            var value = shouldKeepScreenOn;
            return DeviceDisplay.KeepScreenOn = value;
        }).FireAndForget();
    }

    private void OnNativeCallActionReceived(Guid callId, NativeCallAction nativeCallAction)
    {
        if (_activeCall == null || callId != _activeCall.CallId)
        {
            _logger.LogDebug("Receive native call state changed of callId {CallID}", callId);
            return;
        }

        // Each native action maps to a Task. An unsupported action is logged through Task.Run so
        // the switch still yields a Task.
        Task actionTask = nativeCallAction switch
        {
            NativeCallAction.Hold => HoldAsync(callId),
            NativeCallAction.Unhold => UnholdAsync(callId),
            NativeCallAction.HangUp => HangUpAsync(callId),
            _ => Task.Run(() => _logger.LogDebug("Received an unsupported Native call action: {NativeCallAction}", nativeCallAction))
        };

        // The task is not awaited; any exception it throws is only logged.
        actionTask.OnException(ex => _logger.LogError(ex, "An exception occured while handling a native call action: {NativeCallAction}", nativeCallAction))
         .FireAndForget();
    }

    /// <summary>
    /// The service is free to start a call when there is no call or the current one has completed.
    /// </summary>
    private bool CanStartCall() => _activeCall == null || _activeCall.State.IsCompleted();

    private async Task NavigateToCallAsync(ICall call, bool shouldAddToolbarItem)
    {
        if (shouldAddToolbarItem)
        {
            // The icon command captures this call's ID, so tapping it reopens that call's page.
            // Navigation errors from the icon are logged as warnings.
            ICommand iconCommand = _commandBuilder.Build(() => _navigationService.NavigateAsync(CallContent.Id, new CallContentParameters(call.CallId), shouldUseModal: true)
                                                                                 .OnException(exc => _logger?.LogWarning(exc, "Unable to navigate to current call from toolbar icon"))
                                                                                 .FireAndForget());
            _globalToolbarService.AddFontIcon(Icons.Library.GetIcon(), iconCommand, Colors.LightGreen);
        }

        await _navigationService.NavigateAsync(CallContent.Id, new CallContentParameters(call.CallId), shouldUseModal: true);
    }
}
