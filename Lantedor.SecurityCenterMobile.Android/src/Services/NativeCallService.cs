/*
 * Bridges the app's WebRTC call logic and the Android telecom framework by exchanging broadcasts
 * with a connection service. Outgoing and incoming requests hand the call to TelecomManager and
 * then await a TaskCompletionSource. OnBroadcastReceived completes that source when the service
 * reports that the connection was created, failed, was answered or was rejected. Report methods
 * update the state of the single tracked _currentCall and broadcast a matching action. Messages
 * are sent on the background action and received on the foreground action, both restricted by the
 * same broadcast permission. Hold, unhold and hang-up messages reach listeners through
 * CallActionReceived, and speaker changes reach them through SpeakerphoneStateChanged.
 */
using Android.Content;
using Android.OS;
using Android.Telecom;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Platforms.Android.Services;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.SecurityCenterMobile.Android.Services.Notifications;
using Lantedor.Mobile.Application.Pages.Calls;

namespace Lantedor.SecurityCenterMobile.Android.Services;

/// <summary>
/// Tracks one call at a time. Each new request or push notification replaces _currentCall, whatever
/// call was tracked before.
/// </summary>
internal sealed class NativeCallService : IAndroidNativeCallService, IDisposable
{
    private readonly global::Android.Telecom.TelecomManager _telecomManager;
    private readonly IApplicationContextProvider _contextProvider;
    private readonly IWebRtcPhoneLineService _webRtcPhoneLineService;
    private readonly INavigationService _navigationService;

    /// <summary>
    /// Non-null while an outgoing request is waiting. The created or failed broadcast, or
    /// ReportCallEnded, completes it and sets it back to null. While it is set,
    /// CanRequestCallCreation refuses new calls.
    /// </summary>
    private TaskCompletionSource<CallRequestResponse<OutgoingCallResponseCode>>? _outgoingCallCreationCompletionSource;
    /// <summary>
    /// Non-null while an incoming request waits for an answer, a rejection, a failure or
    /// ReportCallEnded.
    /// </summary>
    private TaskCompletionSource<CallRequestResponse<IncomingCallResponseCode>>? _incomingCallCreationCompletionSource;
    /// <summary>
    /// Replaced by a new source when a request arrives after the previous one has completed, so
    /// each request waits for its own cached push action.
    /// </summary>
    private TaskCompletionSource<IncomingCallResponseCode> _cachedCallCreationCompletionSource = new();
    /// <summary>
    /// Created for each decline report. It completes when the service confirms with
    /// REPORT_PUSHCALL_DECLINED_COMPLETED.
    /// </summary>
    private TaskCompletionSource<bool>? _pushNotificationDeclinedConfirmation;

    private BroadcastReceiverService? _receiver;
    private ILogger _logger;
    /// <summary>
    /// Its CallId filters incoming reports, and its State lets repeated native updates be skipped.
    /// </summary>
    private WebRtcNativeCall? _currentCall;

    public event Action<Guid, NativeCallAction>? CallActionReceived;
    public event Action<bool>? SpeakerphoneStateChanged;

    public NativeCallService(
        IApplicationContextProvider contextProvider,
        IWebRtcPhoneLineService webRtcPhoneLineService,
        IWebRtcNotificationChannelManager notificationChannelManager,
        INavigationService navigationService,
        ILogger<NativeCallService> logger)
    {
        _contextProvider = contextProvider;
        _webRtcPhoneLineService = webRtcPhoneLineService;
        // Resolved from the application context by the Context.TelecomService name.
        _telecomManager = (global::Android.Telecom.TelecomManager)_contextProvider.ApplicationContext.GetSystemService($"{global::Android.Content.Context.TelecomService}");
        _logger = logger;
        // The receiver is registered during construction, so service replies can be handled before
        // any request is made.
        _receiver = CreateBroadcastReceiver();
        _navigationService = navigationService;

        // Skipped when no channel manager is supplied.
        notificationChannelManager?.ConfigureNotificationChannel();
    }

    public void Dispose()
    {
        // Unregisters the receiver, so no service replies are handled after disposal.
        TerminateCurrentReceiver();
    }

    public void ReportCallRinging(Guid callId)
    {
        // Ringing is applied only when a call is tracked and its id matches.
        var isCurrentCall = _currentCall != null && _currentCall.CallId == callId;
        if (_currentCall == null || !isCurrentCall)
        {
            return;
        }

        _currentCall.State = NativeCallState.Ringing;
        Broadcast("RINGING_CALL_ACTION");
    }

    public void ReportCallDialing(Guid callId)
    {
        // A report for a different call id is dropped. For a match, the state is updated before
        // the action is broadcast.
        if (_currentCall != null && _currentCall.CallId != callId)
        {
            return;
        }

        _currentCall.State = NativeCallState.Dialing;
        Broadcast("DIALING_CALL_ACTION");
    }

    public void ReportCallActive(Guid callId, VoipCallInfo callInfo)
    {
        if (_currentCall != null && _currentCall.CallId != callId)
        {
            return;
        }

        _currentCall.State = NativeCallState.Established;
        Broadcast("ESTABLISHED_CALL_ACTION");
    }

    public void ReportPushNotificationCallAnswered(Guid callId)
    {
        // Same id filter as the other reports. A mismatch is logged with both ids and nothing is
        // broadcast.
        if (_currentCall != null && _currentCall.CallId != callId)
        {
            _logger.LogDebug("CallId mismatch while answering incoming push call: curentCallId:{currentCallId} <==> receiveCallId: {callId}", _currentCall?.CallId, callId);
            return;
        }


        _currentCall.State = NativeCallState.Established;
        Broadcast("PUSHCALL_ANSWERED_CALL_ACTION");
    }

    public Task ReportPushNotificationCallDeclinedAsync(Guid callId)
    {
        if (_currentCall != null && _currentCall.CallId != callId)
        {
            _logger.LogDebug("CallId mismatch while declining incoming push call: curentCallId:{currentCallId} <==> receiveCallId: {callId}", _currentCall?.CallId, callId);
            return Task.CompletedTask;
        }

        // The returned task completes when OnPushCallDeclinedCompleted handles the service's
        // confirmation.
        _pushNotificationDeclinedConfirmation = new TaskCompletionSource<bool>();
        _currentCall.State = NativeCallState.Ended;
        Broadcast("PUSHCALL_DECLINED_CALL_ACTION");
        return _pushNotificationDeclinedConfirmation.Task;
    }

    public void ReportCallHeld(Guid callId)
    {
        if (_currentCall != null && _currentCall.CallId != callId)
        {
            _logger.LogDebug("CallId mismatch: curentCallId:{CurrentCallID} <==> receiveCallId: {CallID}", _currentCall?.CallId, callId);
            return;
        }

        _currentCall.State = NativeCallState.Held;
        Broadcast("HOLD_CALL_ACTION");
    }

    public void ReportCallEnded(Guid callId)
    {
        // With the phone line unregistered, pending requests are not completed and nothing is
        // broadcast.
        if (!_webRtcPhoneLineService.IsPhoneLineRegistered)
        {
            _logger.LogDebug("Phoneline not registered");
            return;
        }

        if (_currentCall != null && _currentCall.CallId != callId)
        {
            _logger.LogDebug("CallId mismatch: current CallId:{CurrentCallID} <==> receiveCallId: {CallID}", _currentCall?.CallId, callId);

            return;
        }

        // Completes any pending incoming or outgoing request with Ended so that awaiting callers
        // return. Both fields are then cleared so CanRequestCallCreation accepts the next call.
        _incomingCallCreationCompletionSource?.SetResult(IncomingCallResponseCode.Ended.CreateResponse("Request to end call completed"));
        _incomingCallCreationCompletionSource = null;

        _outgoingCallCreationCompletionSource?.SetResult(OutgoingCallResponseCode.Ended.CreateResponse("Request to end call completed"));
        _outgoingCallCreationCompletionSource = null;

        _currentCall.State = NativeCallState.Ended;

        Broadcast("ENDCALL_CALL_ACTION");
    }

    public async Task<CallRequestResponse<OutgoingCallResponseCode>> RequestOutgoingCallAsync(Guid callId, WebRtcCallDetails connectionData)
    {
        // Returns NotPermitted when line registration fails or an outgoing request is still
        // pending.
        var canCreateCall = await CanRequestCallCreation();
        if (!canCreateCall.success)
        {
            return OutgoingCallResponseCode.NotPermitted.CreateResponse(canCreateCall.message);
        }

        _currentCall = new WebRtcNativeCall(callId, connectionData);

        // RunContinuationsAsynchronously keeps the caller's continuation from running inline
        // inside the broadcast handler that completes this source.
        _outgoingCallCreationCompletionSource = new TaskCompletionSource<CallRequestResponse<OutgoingCallResponseCode>>(TaskCreationOptions.RunContinuationsAsynchronously);

        try
        {
            // Builds a URI with the scheme "WebRtc" and the contact name as its scheme-specific
            // part.
            var uri = global::Android.Net.Uri.FromParts("WebRtc", connectionData.ContactName, null);
            var extras = _webRtcPhoneLineService.GetPhoneAccountHandleBundle();

            var details = connectionData.ToAndroidWebRtcCallDetails(false, string.Empty, string.Empty, false);
            // The call details are nested under the telecom key for outgoing-call extras, inside
            // the phone-account bundle passed to PlaceCall.
            extras.PutBundle("android.telecom.extra.OUTGOING_CALL_EXTRAS", details.ToBundle());
            _telecomManager.PlaceCall(uri, extras);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to place call");
            // Clearing the source means a later request is not refused as line already in use.
            _outgoingCallCreationCompletionSource = null;
            return OutgoingCallResponseCode.NotPermitted.CreateResponse("Failed to create call: unable to place call");
        }

        // Waits with no timeout until OnOutgoingConnectionCreated, OnOutgoingConnectionFailed or
        // ReportCallEnded supplies the result.
        return await _outgoingCallCreationCompletionSource.Task;
    }

    public void RequestSpeakerUpdate(bool isSpeakerphoneOn)
    {
        try
        {
            _logger.LogDebug("Sending request to update speaker with value: isSpeakerphoneOn = {isSpeakerphoneOn}", isSpeakerphoneOn);

            // The desired speaker state is sent as a boolean extra next to the payload. The
            // service reports the resulting state back through REFRESH_SPEAKERSTATE_ACTION.
            Broadcast(CreateBackgroundIntent()
                .WithPayload("UPDATE_AUDIO_ROUTE_ACTION")
                .WithKeyValuePair("IsSpeakerphoneOn", isSpeakerphoneOn));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to accept incoming call");
            return;
        }
    }

    public async Task<CallRequestResponse<IncomingCallResponseCode>> RequestIncomingCallAsync(Guid callId, WebRtcCallDetails connectionData)
    {
        // Both validations return Ignored before any state changes.
        if (callId == Guid.Empty)
        {
            _logger.LogWarning("Received Empty guid value as callId");
            return IncomingCallResponseCode.Ignored.CreateResponse("Failed to create call: invalid call Id");
        }

        if (connectionData == null)
        {
            _logger.LogWarning("Received null value as webRtc connection data");
            return IncomingCallResponseCode.Ignored.CreateResponse("Failed to create call: invalid webRtc connection data");
        }

        var canCreateCall = await CanRequestCallCreation();
        if (!canCreateCall.success)
        {
            return IncomingCallResponseCode.Ignored.CreateResponse(canCreateCall.message);
        }

        // Replaces any previously tracked call before the system is asked to add the new one.
        _currentCall = new WebRtcNativeCall(callId, connectionData);

        _incomingCallCreationCompletionSource = new TaskCompletionSource<CallRequestResponse<IncomingCallResponseCode>>(TaskCreationOptions.RunContinuationsAsynchronously);

        try
        {
            var details = connectionData.ToAndroidWebRtcCallDetails(false, string.Empty, string.Empty, false);
            var extras = details.ToBundle();
            // Asks telecom to start the incoming call with the speakerphone on.
            extras.PutBoolean(TelecomManager.ExtraStartCallWithSpeakerphone, true);

            var phoneAccountHandle = _webRtcPhoneLineService.GetPhoneAccountHandle();
            // Telecom creates the connection through the phone account. The outcome arrives later
            // as a broadcast, not from this call.
            _telecomManager.AddNewIncomingCall(phoneAccountHandle, extras);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to accept incoming call");
            return IncomingCallResponseCode.Ignored.CreateResponse("Failed to create call: unable to accept call");
        }

        // Completed by the answer action, a hang-up with a Rejected cause, a failure broadcast or
        // ReportCallEnded.
        return await _incomingCallCreationCompletionSource.Task;
    }

    public void ProvideIncomingVoIPPushNotificationDetails(Guid callId, WebRtcCallDetails webRtcCallDetails)
    {
        if (callId == Guid.Empty)
        {
            _logger.LogWarning("Received Empty guid value as callId");
        }

        // Only stores the details, so that later push answer or decline reports and GetCallDetails
        // match this call. Nothing is broadcast.
        _currentCall = new WebRtcNativeCall(callId, webRtcCallDetails);
    }

    public Task<IncomingCallResponseCode> RequestPushCallActionUpdateAsync()
    {
        if (_cachedCallCreationCompletionSource.Task.IsCompleted)
        {
            _cachedCallCreationCompletionSource = new();
        }

        // The service replies with REPORT_CACHED_PUSHCALL_ACTION, which
        // OnCachedPushCallActionReceived turns into the task's result.
        Broadcast("REQUEST_CACHED_PUSHCALL_CALL_ACTION");
        // A completed source is replaced first, so each request gets the latest reported action.
        return _cachedCallCreationCompletionSource.Task;
    }

    public Task<bool> ReserveIncomingCallIdentity(Guid callId, WebRtcCallDetails callDetails)
    {
        // With this implementation, there is no need to preregister new calls
        return Task.FromResult(true);
    }

    public WebRtcCallDetails GetCallDetails()
    {
        // Returns null when no call is tracked.
        return _currentCall?.WebRtcCallDetails;
    }

    public void AnswerFromLockedScreen()
    {
        // Only notifies the service; any resulting state change comes back as a broadcast.
        Broadcast("INCOMINGCALLANSWERED_CALL_ACTION");
    }

    public void DeclineFromLockedScreen()
    {
        Broadcast("INCOMINGCALLREJECTED_CALL_ACTION ");
    }

    private async Task<(bool success, string message)> CanRequestCallCreation()
    {
        // Registration is awaited first, so a denied permission is reported before a busy line.
        if (!await _webRtcPhoneLineService.EnsurePhoneLineRegistrationAsync())
        {
            return (false, "Failed to create the call : Phone permission denied.");
        }

        if (_outgoingCallCreationCompletionSource != null)
        {
            return (false, "Failed to create call: line already in use.");
        }

        return (true, string.Empty);
    }

    private BroadcastReceiverService CreateBroadcastReceiver()
    {
        try
        {
            // Unregistering any existing receiver first keeps a handler from being registered
            // twice.
            TerminateCurrentReceiver();

            var receiver = new BroadcastReceiverService();
            receiver.OnMessageReceived += OnBroadcastReceived;
            // Make sure the receiver will respond to a call from the foreground service, nothing more, nothing less.
            var intentFilter = new IntentFilter("com.lantedor.platformmobile.webrtc.foreground");
            // The exported receiver accepts only senders that hold the broadcast permission, and
            // only for the foreground action.
            _contextProvider.ApplicationContext.RegisterReceiver(receiver, intentFilter, "com.lantedor.platformmobile.permission.BROADCAST", null, global::Android.Content.ReceiverFlags.Exported);
            return receiver;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to create receiver");
        }

        // Returns null on failure, and TerminateCurrentReceiver then has nothing to unregister.
        return null;
    }

    private void TerminateCurrentReceiver()
    {
        if (_receiver != null)
        {
            _contextProvider.ApplicationContext.UnregisterReceiver(_receiver);
            _receiver.OnMessageReceived -= OnBroadcastReceived;
            _receiver.Dispose();
            _receiver = null;
        }
    }

    private void Broadcast(string payload)
    {
        _logger.LogDebug("Sending a message : {BroadcastPayload}", payload);
        // Every outgoing message uses the background action. Since the receiver listens on the
        // foreground action, this class does not receive its own broadcasts.
        Broadcast(CreateBackgroundIntent().WithPayload(payload));
    }

    private void Broadcast(Intent intent)
    {
        // Delivered only to receivers that hold the same permission.
        _contextProvider.ApplicationContext.SendBroadcast(intent, "com.lantedor.platformmobile.permission.BROADCAST");
    }

    private void OnBroadcastReceived(object _, TelecomMessage telecomMessage)
    {
        _logger.LogDebug("Received a message : {BroadCastReceivedTelecomMessage}", telecomMessage.Message);
        // Maps each message to a handler that takes the extras bundle. Hold, unhold and hang-up
        // share the state-change path. Any other message is only logged.
        var receiveCall = telecomMessage.Message switch
        {
            "OUTGOINGCONNECTIONCREATED_CALL_ACTION" => OnOutgoingConnectionCreated,
            "OUTGOINGCONNECTIONFAILED_CALL_ACTION" => OnOutgoingConnectionFailed,
            "INCOMINGCONNECTIONCREATED_CALL_ACTION" => OnIncomingConnectionCreated,
            "INCOMINGCONNECTIONFAILED_CALL_ACTION" => OnIncomingConnectionFailed,
            "COM.LANTEDOR.PLATFORMMOBILE.ACTION.ANSWERCALL" => OnAnswerCallAction,
            "HOLD_CALL_ACTION" => extraBundle => UpdateCurrentCallStateAndPropagateChangeIfDifferent(NativeCallAction.Hold, extraBundle),
            "UNHOLD_CALL_ACTION" => extraBundle => UpdateCurrentCallStateAndPropagateChangeIfDifferent(NativeCallAction.Unhold, extraBundle),
            "REPORT_PUSHCALL_DECLINED_COMPLETED" => OnPushCallDeclinedCompleted,
            "REPORT_CACHED_PUSHCALL_ACTION" => OnCachedPushCallActionReceived,
            "CALL_HUNG_UP_ACTION" => extraBundle => UpdateCurrentCallStateAndPropagateChangeIfDifferent(NativeCallAction.Hangup, extraBundle),
            "REFRESH_SPEAKERSTATE_ACTION" => OnRefreshSpeakerStateReceived,
            "SHOW_FULL_PAGE_INCOMING_CALL" => OnShowFullPageIncomingCall,
            _ => (Bundle bundle) => _logger.LogDebug($"Unknown message received {telecomMessage.Message}")
        };

        // The chosen handler runs synchronously within the receive callback.
        receiveCall(telecomMessage.Extra);
    }

    private void OnCachedPushCallActionReceived(Bundle extra)
    {
        var callId = extra.GetString("CallId");
        var callAction = extra.GetInt("SelectedCallAction");

        // The string id is compared with the tracked Guid, ignoring case. For example, an
        // upper-case id string still matches the lower-case form that Guid.ToString produces.
        if (_currentCall == null || string.Compare(callId, _currentCall.CallId.ToString(), true) != 0)
        {
            _logger.LogDebug("CallId mismatch while reporting incoming push call answer completed: curentCallId:{currentCallId} <==> receiveCallId: {callId}", _currentCall?.CallId, callId);
            return;
        }

        _logger.LogDebug("Received pushcall action: {pushCallAction}", callAction);

        // Answer maps to Success and Decline maps to RejectedByUser. Any other value leaves the
        // waiting task uncompleted.
        IncomingCallResponseCode? response = callAction switch
        {
            (int)PushCallAction.Answer => IncomingCallResponseCode.Success,
            (int)PushCallAction.Decline => IncomingCallResponseCode.RejectedByUser,
            _ => null,
        };

        if (!response.HasValue)
        {
            //Should not be possible
            return;
        }

        // TrySetResult ignores later reports once the source is complete, until
        // RequestPushCallActionUpdateAsync replaces the source.
        _cachedCallCreationCompletionSource.TrySetResult(response.Value);
    }

    private void OnAnswerCallAction(Bundle b)
    {
        // TrySetResult tolerates a source that is already completed. Clearing the field lets the
        // next call request through.
        _incomingCallCreationCompletionSource?.TrySetResult(IncomingCallResponseCode.Success.EmptyResponse());
        _incomingCallCreationCompletionSource = null;
    }

    private void OnOutgoingConnectionCreated(Bundle b)
    {
        _outgoingCallCreationCompletionSource?.TrySetResult(OutgoingCallResponseCode.Success.EmptyResponse());
        _outgoingCallCreationCompletionSource = null;
    }

    private void OnOutgoingConnectionFailed(Bundle extra)
    {
        // The service's info code is turned into a readable failure message by
        // GetMessageFromInfoCode.
        var code = extra.GetInt("TELECOMSERVICE_INFO");
        var failureMessage = GetMessageFromInfoCode(code);

        _outgoingCallCreationCompletionSource?.TrySetResult(OutgoingCallResponseCode.NotPermitted.CreateResponse(failureMessage));
        _outgoingCallCreationCompletionSource = null;
    }

    private void OnPushCallDeclinedCompleted(Bundle b)
    {
        // The field is cleared right after, so a repeated confirmation finds null and does
        // nothing.
        _pushNotificationDeclinedConfirmation?.SetResult(true);
        _pushNotificationDeclinedConfirmation = null;
    }


    private void OnIncomingConnectionRejected(Bundle b)
    {
        // Reached only from a hang-up whose cause is Rejected.
        _incomingCallCreationCompletionSource?.TrySetResult(IncomingCallResponseCode.RejectedByUser.EmptyResponse());
        _incomingCallCreationCompletionSource = null;
    }

    private void OnIncomingConnectionFailed(Bundle extra)
    {
        var code = extra.GetInt("TELECOMSERVICE_INFO");
        var failureMessage = GetMessageFromInfoCode(code);

        _incomingCallCreationCompletionSource?.TrySetResult(IncomingCallResponseCode.Ignored.CreateResponse(failureMessage));
        _incomingCallCreationCompletionSource = null;
    }

    private string GetMessageFromInfoCode(int code)
    {
        // Code 2 gives "The system has denied the call". Any value other than 1 or 2 falls to the
        // default message.
        return code switch
        {
            1 => "Failed to create call: invalid data",
            2 => "The system has denied the call",
            _ => "Unknow error"
        };
    }

    private void UpdateCurrentCallStateAndPropagateChangeIfDifferent(NativeCallAction nativeCallAction, Bundle extra)
    {
        if (_currentCall == null)
        {
            _logger.LogWarning("We received a native call update while there are no active calls. Update : {nativeCallAction}", nativeCallAction);
            return;
        }

        // If the call is already in the state this action maps to, nothing is propagated. A
        // repeated Hold message therefore raises the event only once.
        NativeCallState nativeCallState = nativeCallAction.ToCallState();

        if (_currentCall.State == nativeCallState)
        {
            _logger.LogInformation("We received a native call update while the call is already in this state. Skipping state update propagation. Update : {nativeCallAction}", nativeCallAction);
            return;
        }

        _currentCall.State = nativeCallState;
        // A cause value that is not a defined Causes member falls back to Unknown.
        int causeId = extra.GetInt("Lantedor.Mobile.Core.WebRtc.WebRtcConstants.CALL_ACTION_CAUSE");
        Causes cause = Causes.Unknown;
        if (Enum.IsDefined(typeof(Causes), causeId))
        {
            cause = (Causes)causeId;
        }

        //Special case: if call was declined by the user in the android connection.
        if (cause == Causes.Rejected)
        {
            // A rejection completes the pending incoming request with RejectedByUser and does not
            // raise CallActionReceived. The state has already been updated by then.
            OnIncomingConnectionRejected(extra);
            return;
        }

        // Listeners receive the tracked call id and the original action.
        CallActionReceived?.Invoke(_currentCall.CallId, nativeCallAction);
    }

    private void OnIncomingConnectionCreated(Bundle b)
    {
        // Only logged. The incoming request keeps waiting for an answer, a rejection or a failure.
        _logger.LogDebug("Call was created successfully");
    }

    private void OnRefreshSpeakerStateReceived(Bundle extra)
    {
        var isSpeakerphoneOn = extra.GetBoolean("IsSpeakerphoneOn");
        // Raised on every refresh message, even when the value has not changed.
        SpeakerphoneStateChanged?.Invoke(isSpeakerphoneOn);
    }

    private void OnShowFullPageIncomingCall(Bundle b)
    {
        var manager = new WebRtcBackgroundNotificationManager(_contextProvider.ApplicationContext);
        // The ringer shows the display name from the tracked call details. Navigation errors are
        // reported to the callback and logged there.
        manager.LaunchIncomingCallRinger(GetCallDetails().GetDisplayName());
        IncomingCallPageNavigationHelper.NavigateToIncomingCallPage(_navigationService, false, exc =>
        {
            _logger?.LogError(exc, "Unable to navigate to incoming call page.");
        });
    }

    private Intent CreateBackgroundIntent()
    {
        // Each outgoing message uses this action, which is distinct from the foreground action
        // this class listens on.
        return new Intent("com.lantedor.platformmobile.webrtc.background");
    }
}
