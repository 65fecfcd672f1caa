/*
 * Acts as an Android Telecom connection service that links system calls to the app's WebRTC calls
 * through permission-restricted broadcasts. When the system asks for an incoming or outgoing
 * connection, the service builds one from the request extras, keeps it as the single current
 * connection and broadcasts whether that worked. The app controls that connection by sending
 * messages on the background action. A receiver registered in OnCreate passes each message to a
 * handler that sets the call state, changes the audio route or ends the call. When the connection
 * raises CallEnded, the service drops it and broadcasts a hang-up that includes the cause.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Telecom;
using Android.Util;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Resources;
using Lantedor.SecurityCenterMobile.Android.Helpers;
using Lantedor.SecurityCenterMobile.Android.Services.Notifications;

namespace Lantedor.SecurityCenterMobile.Android.Services.Telecom;

[Service(
    Name = "Lantedor.SecurityCenterMobile.Services.Telecom.WebRtcTelecomService",
    Permission = "android.permission.BIND_TELECOM_CONNECTION_SERVICE",
    Exported = true,
    Enabled = true)]
[IntentFilter(new[] { "com.android.telecom.ConnectionService" })]
public class WebRtcTelecomService : ConnectionService
{
    // This is the one connection that every message handler acts on. Each create callback replaces
    // it, OnCallEnded clears it, and it is null when no call exists or creation failed.
    private WebRtcTelecomConnection _currentConnection;
    // Receives the app's background-action messages. It is created in OnCreate and torn down in
    // OnDestroy.
    private BroadcastReceiverService _receiver;
    private IWebRtcBackgroundNotificationManager _notificationsManager;

    // The receiver is set up before the notification manager. If registration throws, the error is
    // only logged and the service keeps running without getting messages.
    public override void OnCreate()
    {
        base.OnCreate();
        LogDebug("Creating a WebRtc connection service");
        RegisterReceiver();
        _notificationsManager = new WebRtcBackgroundNotificationManager(this);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        LogDebug("Disposing WebRtc connection service");
        if (_receiver is not null)
        {
            TerminateCurrentReceiver();
        }
    }

    // On failure the out parameter is null, so null is returned to the system and a CannotRead
    // error is broadcast in place of the created action.
    public override Connection OnCreateOutgoingConnection(PhoneAccountHandle connectionManagerPhoneAccount, ConnectionRequest request)
    {
        LogDebug("Creating an outgoing connection");
        if (TryCreateConnection(request, out _currentConnection))
        {
            _currentConnection.SetInitialized();
            Broadcast("OUTGOINGCONNECTIONCREATED_CALL_ACTION");
        }
        else
        {
            var payload = CreateForegroundIntent()
                .WithPayload("OUTGOINGCONNECTIONFAILED_CALL_ACTION")
                .WithKeyValuePair("TELECOMSERVICE_INFO", (int)CallServiceInformationError.CannotRead);
            Broadcast(payload);
        }

        return _currentConnection;
    }

    // The system calls this when it could not make the connection. It reports
    // CannotCreateConnection, unlike the CannotRead error sent when this service's own
    // construction fails.
    public override void OnCreateOutgoingConnectionFailed(PhoneAccountHandle connectionManagerPhoneAccount, ConnectionRequest request)
    {
        LogDebug("Creating an outgoing connection failed");
        var payload = CreateForegroundIntent()
            .WithPayload("OUTGOINGCONNECTIONFAILED_CALL_ACTION")
            .WithKeyValuePair("TELECOMSERVICE_INFO", (int)CallServiceInformationError.CannotCreateConnection);
        Broadcast(payload);
        base.OnCreateOutgoingConnectionFailed(connectionManagerPhoneAccount, request);
    }

    // Works the same way as the outgoing case but with the incoming action names.
    public override Connection OnCreateIncomingConnection(PhoneAccountHandle connectionManagerPhoneAccount, ConnectionRequest request)
    {
        LogDebug("Creating an incoming connection");
        if (TryCreateConnection(request, out _currentConnection))
        {
            _currentConnection.SetInitialized();
            Broadcast("INCOMINGCONNECTIONCREATED_CALL_ACTION");
        }
        else
        {
            var payload = CreateForegroundIntent()
                .WithPayload("INCOMINGCONNECTIONFAILED_CALL_ACTION")
                .WithKeyValuePair("TELECOMSERVICE_INFO", (int)CallServiceInformationError.CannotRead);
            Broadcast(payload);
        }

        return _currentConnection;
    }

    // Missing extras give null connection data, which is passed on unchanged. Any exception from
    // the constructor becomes a false result. CallEnded is subscribed only after construction
    // succeeds, so a failed attempt leaves no handler attached.
    private bool TryCreateConnection(ConnectionRequest request, out WebRtcTelecomConnection newConnection)
    {
        var extrasBundle = request.Extras;
        var connectionData = extrasBundle?.ToAndroidWebRtcConnectionData();

        try
        {
            // This service's Broadcast is passed in so the connection can send its own messages
            // through the same permission-restricted channel.
            newConnection = new WebRtcTelecomConnection(this, _notificationsManager, connectionData, Broadcast);
            newConnection.CallEnded += OnCallEnded;
        }
        catch (Exception ex)
        {
            newConnection = null;
            LogDebug($"Error while creating connection: {ex}");
            return false;
        }

        return true;
    }

    public override void OnCreateIncomingConnectionFailed(PhoneAccountHandle connectionManagerPhoneAccount, ConnectionRequest request)
    {
        LogDebug("Creating an incoming connection failed");
        var payload = CreateForegroundIntent().WithPayload("INCOMINGCONNECTIONFAILED_CALL_ACTION")
            .WithKeyValuePair("TELECOMSERVICE_INFO", (int)CallServiceInformationError.CannotCreateConnection);
        Broadcast(payload);
        base.OnCreateIncomingConnectionFailed(connectionManagerPhoneAccount, request);
    }

    private void RegisterReceiver()
    {
        try
        {
            LogDebug("Registering new receiver");
            _receiver = new BroadcastReceiverService();
            _receiver.OnMessageReceived += OnMessageReceived;
            var intentFilter = new IntentFilter("com.lantedor.platformmobile.webrtc.background");
            // Exported lets broadcasts from other processes arrive, but only senders that hold the
            // broadcast permission reach this receiver.
            RegisterReceiver(_receiver, intentFilter, "com.lantedor.platformmobile.permission.BROADCAST", null, ReceiverFlags.Exported);
        }
        catch (Exception e)
        {
            LogDebug($"Error occured while registering the receiver : {e}");
        }
    }

    // A failed unregister is only logged. The handler is still detached and the receiver disposed,
    // so the field always ends up null.
    private void TerminateCurrentReceiver()
    {
        if (_receiver is not null)
        {
            try
            {
                UnregisterReceiver(_receiver);
            }
            catch (Exception e)
            {
                Log.Error("A problem occured during UnregisterReceiver", e.Message);
            }

            _receiver.OnMessageReceived -= OnMessageReceived;
            _receiver.Dispose();
            _receiver = null;
        }
    }

    // The null check makes a second CallEnded for the same call do nothing, a connection that was
    // replaced is ignored, and unsubscribing first stops a re-entrant call from broadcasting twice.
    private void OnCallEnded(object sender, CallEndedEventArgs callEndedEventArgs)
    {
        if (_currentConnection is null || !ReferenceEquals(sender, _currentConnection))
        {
            return;
        }

        Log.Debug("Ending the call with cause: {cause}", callEndedEventArgs.Cause.ToText());
        _currentConnection.CallEnded -= OnCallEnded;
        _currentConnection = null;

        // The end cause is sent as the integer value of its enum.
        var payload = CreateForegroundIntent().WithPayload("CALL_HUNG_UP_ACTION").WithKeyValuePair("Lantedor.Mobile.Core.WebRtc.WebRtcConstants.CALL_ACTION_CAUSE", (int)callEndedEventArgs.Cause);
        Broadcast(payload);
    }

    // Picks a handler by exact, case-sensitive match on the message name and passes it the message
    // extras. Every branch assigns callbackMethod, so the call after the switch always has a
    // target, and unknown names are only logged.
    private void OnMessageReceived(object b, TelecomMessage telecomMessage)
    {
        LogDebug($"Received a message : {telecomMessage.Message}");

        Action<Bundle> callbackMethod;

        switch (telecomMessage.Message)
        {
            case "ESTABLISHED_CALL_ACTION":
                {
                    callbackMethod = OnCallEstablishedReceived;
                    break;
                }
            case "ENDCALL_CALL_ACTION":
                {
                    callbackMethod = OnCallEndedReceived;
                    break;
                }
            case "INCOMINGCALLREJECTED_CALL_ACTION ":
                {
                    callbackMethod = OnIncomingCallRejected;
                    break;
                }
            case "INCOMINGCALLANSWERED_CALL_ACTION":
                {
                    callbackMethod = OnIncomingCallAnswered;
                    break;
                }
            case "HOLD_CALL_ACTION":
                {
                    callbackMethod = OnHoldCallActionReceived;
                    break;
                }
            case "RINGING_CALL_ACTION":
                {
                    callbackMethod = OnRingingCallActionReceived;
                    break;
                }
            case "DIALING_CALL_ACTION":
                {
                    callbackMethod = OnDialingCallActionReceived;
                    break;
                }
            case "REQUEST_CACHED_PUSHCALL_CALL_ACTION":
                {
                    callbackMethod = OnRequestCachedCallAction;
                    break;
                }
            case "UPDATE_AUDIO_ROUTE_ACTION":
                {
                    callbackMethod = OnUpdateCallAudioRouteReceived;
                    break;
                }
            case "PUSHCALL_ANSWERED_CALL_ACTION":
                {
                    callbackMethod = OnPushCallAnswered;
                    break;
                }
            case "PUSHCALL_DECLINED_CALL_ACTION":
                {
                    callbackMethod = OnIncomingPushCallDeclined;
                    break;
                }
            default:
                {
                    callbackMethod = _ => LogDebug("Unknown message received " + telecomMessage.Message);
                    break;
                }
        }
        callbackMethod(telecomMessage.Extra);
    }

    // Marks the call active and then sets the audio route to match the speaker flag stored in the
    // call details. Any exception is logged and swallowed.
    private void OnCallEstablishedReceived(Bundle bundle)
    {
        try
        {
            if (_currentConnection == null)
            {
                LogDebug("Attempted to set the connection active while there are no current connection.");
                return;
            }

            LogDebug("Setting session as active.");
            _currentConnection.SetActive();
            UpdateCallAudioRoute(_currentConnection.CallDetails.IsSpeakerphoneOn);
        }
        catch (Exception e)
        {
            LogDebug($"Error while OnCallEstablishedReceived : {e}");
        }
    }

    // Replies even when no call exists, in which case the reply carries default values.
    private void OnRequestCachedCallAction(Bundle bundle) => ReportCachedCallAction();

    private void OnCallEndedReceived(Bundle b)
    {
        // Ending with the local cause marks the hang-up as coming from this device.
        _currentConnection?.EndCall(Causes.Local);
    }

    private void OnPushCallAnswered(Bundle b)
    {
        try
        {
            _currentConnection?.OnUserAcceptedPushIncomingCall();
        }
        catch (Exception e)
        {
            LogDebug($"Error while stopping the ringer : {e}");
        }
    }

    // The next three handlers do nothing when a message arrives while no call exists.
    private void OnRingingCallActionReceived(Bundle bundle)
    {
        _currentConnection?.SetRinging();
    }

    private void OnDialingCallActionReceived(Bundle bundle)
    {
        _currentConnection?.SetDialing();
    }

    private void OnHoldCallActionReceived(Bundle bundle)
    {
        _currentConnection?.SetOnHold();
    }

    // Bundle.GetBoolean returns false for a missing key, so a message without the flag selects the
    // earpiece.
    private void OnUpdateCallAudioRouteReceived(Bundle extra)
    {
        if (_currentConnection == null)
        {
            return;
        }

        bool shouldSpeakerBeOn = extra.GetBoolean("IsSpeakerphoneOn");
        UpdateCallAudioRoute(shouldSpeakerBeOn);
    }

    // Callers must check first that a connection exists. The method acts only when the requested
    // state differs from the current route. For example, if the route is Earpiece and the request
    // is true, isSpeakerOn is false, so the route becomes Speaker, the details are updated and a
    // refresh is broadcast with true. If the route is Bluetooth and the request is false, both
    // values are false and nothing changes.
    private void UpdateCallAudioRoute(bool shouldSpeakerBeOn)
    {
        var isSpeakerOn = _currentConnection.CallAudioState.Route == CallAudioRoute.Speaker;
        if (shouldSpeakerBeOn != isSpeakerOn)
        {
            if (shouldSpeakerBeOn)
            {
                _currentConnection.SetAudioRoute(CallAudioRoute.Speaker);
            }
            else
            {
                _currentConnection.SetAudioRoute(CallAudioRoute.Earpiece);
            }

            // The record copy changes only the speaker flag, so later reads of CallDetails see the
            // new state.
            _currentConnection.UpdateCallDetails(_currentConnection.CallDetails with { IsSpeakerphoneOn = shouldSpeakerBeOn });
            var payload = CreateForegroundIntent()
                .WithPayload("REFRESH_SPEAKERSTATE_ACTION")
                .WithKeyValuePair("IsSpeakerphoneOn", shouldSpeakerBeOn);
            Broadcast(payload);
        }
    }

    // Push-notification calls launch the app straight away with the call details, while other
    // calls are told to answer through a broadcast. Any exception is logged and swallowed.
    private void OnIncomingCallAnswered(Bundle b)
    {
        try
        {
            _currentConnection.UpdateCallDetails(_currentConnection.CallDetails with { IsCallAnswered = true });
            _currentConnection.OnUserAcceptedIncomingCall();

            if (_currentConnection is { CallDetails.IsVoIPPushNotificationCall: true })
            {
                ApplicationLauncherHelper.LaunchFromVoipCall(ApplicationContext, _currentConnection.CallDetails);
            }
            else
            {
                Broadcast("COM.LANTEDOR.PLATFORMMOBILE.ACTION.ANSWERCALL");
            }
        }
        catch (Exception e)
        {
            LogDebug($"Error while starting the app : {e}");
        }
    }

    // Ends the call as rejected first and then sends the completion broadcast, which goes out even
    // when no call existed.
    private void OnIncomingPushCallDeclined(Bundle b)
    {
        OnIncomingCallRejected(b);
        Broadcast("REPORT_PUSHCALL_DECLINED_COMPLETED");
    }

    private void OnIncomingCallRejected(Bundle b)
    {
        try
        {
            _currentConnection?.EndCall(Causes.Rejected);
        }
        catch (Exception e)
        {
            LogDebug($"Error while starting the app : {e}");
        }
    }

    // With no connection, the reply carries the Hidden action and the text of an empty GUID as the
    // call id.
    private void ReportCachedCallAction()
    {
        var intentParameter = CreateForegroundIntent()
            .WithPayload("REPORT_CACHED_PUSHCALL_ACTION")
            .WithKeyValuePair("SelectedCallAction", _currentConnection?.SelectedCallAction ?? CallAction.Hidden)
            .WithKeyValuePair("CallId", _currentConnection?.CallDetails?.CallId.ToString() ?? Guid.Empty.ToString());
        Broadcast(intentParameter);
    }

    // Every outgoing message requires receivers to hold the broadcast permission.
    private void Broadcast(Intent intent)
    {
        SendBroadcast(intent, "com.lantedor.platformmobile.permission.BROADCAST");
    }

    private void Broadcast(string payload)
    {
        Broadcast(CreateForegroundIntent().WithPayload(payload));
    }

    // All replies use the foreground action, while incoming messages use the background one.
    private Intent CreateForegroundIntent()
    {
        return new Intent("com.lantedor.platformmobile.webrtc.foreground");
    }

    private void LogDebug(string message)
    {
        Log.Debug(nameof(WebRtcTelecomService), message);
    }
}
