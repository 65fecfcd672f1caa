/*
 * Wraps a WebRtc call in a self-managed Android Telecom connection. The constructor fills in the
 * caller name and address from the call details and leaves the connection initializing. Telecom
 * then calls the overrides, which show ringing UI or notifications, react to state changes and
 * forward hold actions as broadcast strings through a callback. A one-minute ring timer, started
 * only for VoIP push calls on a locked screen, ends the call as missed if it fires. EndCall
 * disconnects and destroys the connection, then raises CallEnded.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Telecom;
using Android.Util;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.SecurityCenterMobile.Android.Helpers;
using Lantedor.SecurityCenterMobile.Android.Services.Notifications;
using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Lantedor.SecurityCenterMobile.Android.Services.Telecom
{
    /// <summary>
    /// Carries the Telecom disconnect cause to CallEnded subscribers.
    /// </summary>
    public sealed class CallEndedEventArgs : EventArgs
    {
        public Causes Cause { get; }

        public CallEndedEventArgs(Causes cause)
        {
            Cause = cause;
        }
    }

    /// <summary>
    /// Represents a WebRtc connection (incoming or outgoing)
    /// </summary>
    internal class WebRtcTelecomConnection : Connection
    {
        private const int RINGER_TIMEROUT = 60000;

        public AndroidWebRtcCallDetails CallDetails { get; private set; }

        private Timer? _ringTimeout;
        private Context _context;
        private readonly KeyguardManager _keyguardManager;
        private IWebRtcBackgroundNotificationManager _notificationManager;
        /// <summary>
        /// Receives action strings such as HOLD_CALL_ACTION. It is set to null on disconnect, so
        /// later hold or unhold events send nothing.
        /// </summary>
        private Action<string>? _broadcastCallActionCallback;

        public event EventHandler<CallEndedEventArgs>? CallEnded;

        public int SelectedCallAction { get; set; }


        public WebRtcTelecomConnection(Context context, IWebRtcBackgroundNotificationManager notificationManager,
            AndroidWebRtcCallDetails callDetails, Action<string> broadcastCallActionCallback)
        {
            if (callDetails == null)
            {
                throw new ArgumentNullException("ConnectionData shouldn't be null");
            }

            Log.Debug(nameof(WebRtcTelecomConnection), "Creating a WebRtc connection");

            _context = context;
            _keyguardManager = (KeyguardManager)_context.GetSystemService(Context.KeyguardService);
            _notificationManager = notificationManager;
            // The timer is created here but not started; System.Timers.Timer raises Elapsed on a
            // thread-pool thread, not the UI thread.
            _ringTimeout = new System.Timers.Timer(RINGER_TIMEROUT);
            _ringTimeout.Elapsed += OnRingTimerElapsed;
            CallDetails = callDetails;
            _broadcastCallActionCallback = broadcastCallActionCallback;

            // Self-managed means the app supplies its own call UI and notifications instead of the
            // system dialer.
            ConnectionProperties = ConnectionProperties.SelfManaged;

            ConnectionCapabilities = ConnectionCapability.SupportHold |  ConnectionCapability.Hold;

            SetCallerDisplayName(CallDetails.ContactName, Presentation.Allowed);

            var uriBuilder = new global::Android.Net.Uri.Builder();
            // The extension becomes the path of an otherwise empty URI used as the call address; a
            // null Extension throws here.
            SetAddress(uriBuilder.Path(CallDetails.Extension!.ToString()).Build()!, Presentation.Allowed);

            SetInitializing();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                _ringTimeout!.Elapsed -= OnRingTimerElapsed;
                _ringTimeout!.Stop();
                _ringTimeout!.Dispose();
            }
        }

        public override void OnShowIncomingCallUi()
        {
            Log.Debug(nameof(WebRtcTelecomConnection), "Showing IncomingCallUi on WebRtc connection");

            // On a locked screen, push calls start the ring timer and a foreground notification
            // service that carries the call details as intent extras, while other calls request
            // the full-page incoming UI. On an unlocked screen, only a notification with the
            // display name is shown.
            if (_keyguardManager.IsKeyguardLocked)
            {
                if (CallDetails.IsVoIPPushNotificationCall)
                {
                    _ringTimeout!.Start();

                    var intent = new Intent(_context, typeof(WebRtcForegroundNotificationService))
                        .AppendCallDetailsAsExtraInIntent(CallDetails);
                    _context.StartForegroundService(intent);
                }
                else
                {
                    SendBroadcastMessage("SHOW_FULL_PAGE_INCOMING_CALL");
                }
            }
            else
            {
                var displayName = CallDetails.GetDisplayName();
                _notificationManager.DisplayIncomingCallNotification(displayName!);
            }
        }


        public void EndCall(Causes cause)
        {
            // Disconnects first, so CallEnded subscribers see a connection that is already
            // disconnected and destroyed.
            SetConnectionDisconnected(cause);
            CallEnded?.Invoke(this, new CallEndedEventArgs(cause));
        }

        public override void OnStateChanged([GeneratedEnum] CallState state)
        {
            Log.Debug("CallState changed", $"call state is now {state}");
            switch (state)
            {
                case CallState activeState when IsActiveCallState(activeState):
                    OnCallActive();
                    break;

                // An ended state matches only when the state carries both the Active and Ringing
                // flags and a disconnect cause has been set; any other state falls to the default
                // branch.
                case CallState endedState when IsEndCallState(endedState):
                    OnCallEnded();
                    break;

                default:
                    Log.Debug("Unsupported CallState", $"call state - {state} - is not processed");
                    break;
            }
        }

        private bool IsEndCallState(CallState callState)
        {
            return callState.HasFlag(CallState.Active) &&
                   callState.HasFlag(CallState.Ringing) &&
                   DisconnectCause != null;
        }

        private bool IsActiveCallState(CallState callState)
        {
            return CallState.Active == callState;
        }

        public void SetConnectionDisconnected(Causes cause)
        {
            // Clearing the callback first drops hold or unhold events that arrive during teardown,
            // and stopping the timer ends the missed-call countdown.
            _broadcastCallActionCallback = null;
            _ringTimeout?.Stop();

            SetDisconnected(new DisconnectCause(cause));
            Destroy();
        }

        public void UpdateCallDetails(AndroidWebRtcCallDetails connectionData)
        {
            CallDetails = connectionData;
        }

        public override void OnHold()
        {
            base.OnHold();
            SendBroadcastMessage("HOLD_CALL_ACTION");
        }

        public override void OnUnhold()
        {
            base.OnUnhold();
            SendBroadcastMessage("UNHOLD_CALL_ACTION");
        }

        /// <summary>
        /// Push calls also stop the foreground notification service that was started for the locked
        /// screen, then run the shared accept steps.
        /// </summary>
        public void OnUserAcceptedPushIncomingCall()
        {
            var foregroundIntent = new Intent(_context, typeof(WebRtcForegroundNotificationService));
            _context.StopService(foregroundIntent);

            OnUserAcceptedIncomingCall();
        }

        public void OnUserAcceptedIncomingCall()
        {
            _notificationManager.CloseIncomingCallNotification();
            _notificationManager.BringAppToFront();
        }

        private void OnCallActive()
        {
            // Reaching the active state cancels the missed-call timeout, replaces ringing with an
            // ongoing-call notification and stops the foreground service.
            _ringTimeout!.Stop();
            _notificationManager.DisplayOngoingCallNotification(CallDetails.ContactName);

            var foregroundIntent = new Intent(_context, typeof(WebRtcForegroundNotificationService));
            _context.StopService(foregroundIntent);
        }

        private void OnCallEnded()
        {
            // Closes two notifications by their fixed ids and stops the foreground service;
            // stopping a service that is not running has no effect.
            _notificationManager.CloseNotification(8415);
            _notificationManager.CloseNotification(8414);

            var foregroundIntent = new Intent(_context, typeof(WebRtcForegroundNotificationService));
            _context.StopService(foregroundIntent);
        }

        private void OnRingTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            // The timer auto-resets by default, so it is stopped first to keep it from firing
            // again while EndCall reports the call as missed.
            _ringTimeout!.Stop();
            EndCall(Causes.Missed);
        }

        private void SendBroadcastMessage(string message)
        {
            _broadcastCallActionCallback?.Invoke(message);
        }
    }
}
