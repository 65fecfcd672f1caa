/*
 * Builds and posts the Android notifications for WebRTC calls: an incoming-call alert with answer
 * and decline buttons, full-screen incoming and push-call notifications that are returned to the
 * caller, and an ongoing-call notification that leads back to the call. Answer and decline taps
 * become broadcasts on the background action, and their message strings match the cases in
 * WebRtcTelecomService.OnMessageReceived. Incoming alerts are posted and cancelled under id 8414
 * and the ongoing one under 8415. The building methods catch and log any exception, so they post
 * nothing or return null.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Application = Android.App.Application;
using Lantedor.Resources;
using Lantedor.SecurityCenterMobile.Android.Services.Telecom;
using Lantedor.SecurityCenterMobile.Android.Helpers;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.WebRtc;
using Debug = System.Diagnostics.Debug;

namespace Lantedor.SecurityCenterMobile.Android.Services.Notifications;

/// <summary>
/// Each pending intent uses its own request code so that UpdateCurrent does not overwrite the
/// extras of another notification.
/// </summary>
public class WebRtcBackgroundNotificationManager : IWebRtcBackgroundNotificationManager
{
    /// <summary>
    /// The same constant fills uniqueId, sourceEntity, payload and payloadType in the
    /// return-to-call bundle.
    /// </summary>
    private const string PAYLOAD_KEY = "{bb21dcf4-b442-468b-b3d5-dad3875ebd20}";

    private readonly Context _context;
    /// <summary>
    /// The notification manager is looked up once here and reused by every post, cancel and
    /// active-notification check.
    /// </summary>
    private readonly NotificationManager _notificationManager;

    /// <summary>
    /// Request codes 514 to 519 must stay distinct from each other.
    /// </summary>
    private readonly int PENDING_INTENT_DISPLAY_ID = 514;
    private readonly int PENDING_INTENT_ANSWER_ID = 515;
    private readonly int PENDING_INTENT_HANGUP_ID = 516;
    private readonly int PENDING_INTENT_RETURNTOCALL_ID = 517;
    private readonly int PENDING_INTENT_LAUNCH_VOIP_CALL = 518;
    private readonly int PENDING_INTENT_START_PUSH_CALL = 519;
    /// <summary>
    /// Incoming call notifications vanish after 60000 ms, which is 60 seconds.
    /// </summary>
    private readonly int NOTIFICATION_TIMEOUT_MS = 60000;

    /// <summary>
    /// This value is written into the ClickedAction, RemoteMessage, title and body fields of the
    /// return-to-call bundle.
    /// </summary>
    public static string RETURN_TO_CALL_INTENT_KEY = "RETURNTOCALL";
    public static string ONGOING_CALL_KEY = "ONGOINGCALL";

    public WebRtcBackgroundNotificationManager(Context context)
    {
        _context = context;
        _notificationManager = _context.GetSystemService(Context.NotificationService) as NotificationManager;
    }

    public void DisplayIncomingCallNotification(string from)
    {
        try
        {
            // Tapping the notification body opens MainActivity through request code 514.
            var displayCallActivityIntent = new Intent(Intent.ActionMain, null)
                .AddFlags(ActivityFlags.NewTask)
                .SetClass(_context, typeof(MainActivity));
            var displayCallActivityPendingIntent = PendingIntent.GetActivity(_context,
                PENDING_INTENT_DISPLAY_ID,
                displayCallActivityIntent,
                PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

            // Both intents carry only the background action and a PAYLOADTYPE string, and
            // WebRtcTelecomService registers a receiver for that action.
            var answerCallIntent = new Intent("com.lantedor.platformmobile.webrtc.background")
                .PutExtra("PAYLOADTYPE", "INCOMINGCALLANSWERED_CALL_ACTION");
            // The receiver compares this string exactly, trailing space included, with its
            // INCOMINGCALLREJECTED case.
            var hangupCallIntent = new Intent("com.lantedor.platformmobile.webrtc.background")
                .PutExtra("PAYLOADTYPE", "INCOMINGCALLREJECTED_CALL_ACTION ");
            var answerCallPendingIntent = PendingIntent.GetBroadcast(_context,
                PENDING_INTENT_ANSWER_ID,
                answerCallIntent,
                PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);
            var hangupCallPendingIntent = PendingIntent.GetBroadcast(_context,
                PENDING_INTENT_HANGUP_ID,
                hangupCallIntent,
                PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

            var answerCallAction = new Notification.Action(Resource.Drawable.ic_notification_answer_call,
                "Answer",
                answerCallPendingIntent);
            var hangupCallAction = new Notification.Action(Resource.Drawable.ic_notification_decline_call,
                "Decline",
                hangupCallPendingIntent);

            // The person is used only by the CallStyle branch below.
            var callerPerson = new global::Android.App.Person.Builder()
                .SetName(from)
                .Build();

            var callNotificationBuilder = CreateBaseCallNotificationBuilder(
                "INCOMING_CALL_CHANNELID",
                displayCallActivityPendingIntent,
                from);

            // https://developer.android.com/about/versions/12/behavior-changes-12#fsi-on-device-lock
            // Passing the test, for non approved apps without CallStyle will show on heads-up screen => Not the best UX.
            if ((int)Build.VERSION.SdkInt >= 31)
            {
                // ForIncomingCall takes the decline intent before the answer intent, so swapping
                // them would reverse the buttons.
                callNotificationBuilder.SetStyle(Notification.CallStyle.ForIncomingCall(callerPerson, hangupCallPendingIntent, answerCallPendingIntent));
            }
            else
            {
                // On older versions, the same pending intents appear as plain Answer and Decline
                // actions.
                callNotificationBuilder
                    .AddAction(answerCallAction)
                    .AddAction(hangupCallAction);
            }

            var notification = callNotificationBuilder.Build();
            // Insistent makes the sound repeat until the notification is answered or cancelled.
            notification.Flags |= NotificationFlags.Insistent;

            // Id 8414 is shared with LaunchIncomingCallRinger and CloseIncomingCallNotification,
            // so all of them act on the same notification.
            _notificationManager.Notify(8414, notification);
        }
        catch (Exception e)
        {
            // When an exception is caught, nothing is posted and the caller is not told.
            LogDebug("An error occurred while generating intent : " + e.ToString());
        }
    }

    /// <summary>
    /// Unlike DisplayIncomingCallNotification, this only builds the notification and has no answer
    /// or decline actions; the caller decides whether to post it.
    /// </summary>
    public Notification GetFullScreenIncomingCallNotification(string displayName)
    {
        try
        {
            Intent startApplicationIntent = new Intent(Intent.ActionMain, null);
            startApplicationIntent.SetClass(_context, typeof(MainActivity));
            startApplicationIntent.SetFlags(ActivityFlags.NewTask);

            // Request code 518 keeps this pending intent apart from the 514 one, even though both
            // open MainActivity.
            var activityFullScreenIntent = PendingIntent.GetActivity(_context,
                PENDING_INTENT_LAUNCH_VOIP_CALL,
                startApplicationIntent,
                PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

            var notification = CreateBaseCallNotificationBuilder(
                "INCOMING_CALL_CHANNELID",
                activityFullScreenIntent,
                displayName)
                .Build();
            notification.Flags |= NotificationFlags.Insistent;

            return notification;
        }
        catch (Exception e)
        {
            LogDebug("An error occurred while generating intent : " + e.ToString());
        }

        return null;
    }

    /// <summary>
    /// The launch intent comes from ApplicationLauncherHelper and carries the call details, and no
    /// Insistent flag is added here.
    /// </summary>
    public Notification GetFullScreenPushCallNotification(AndroidWebRtcCallDetails callDetails)
    {
        try
        {
            var startApplicationIntent = ApplicationLauncherHelper.GetStartApplicationForVoIPIntent(_context, callDetails);

            var activityFullScreenIntent = PendingIntent.GetActivity(_context,
                PENDING_INTENT_START_PUSH_CALL,
                startApplicationIntent,
                PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

            return CreateBaseCallNotificationBuilder(
                "INCOMING_CALL_CHANNELID",
                activityFullScreenIntent,
                callDetails.GetDisplayName())
                .Build();
        }
        catch (Exception e)
        {
            LogDebug("An error occurred while generating PushCallNotification intent : " + e.ToString());
        }

        return null;
    }

    /// <summary>
    /// The ringer is skipped while a notification with id 8414 is already shown, which avoids
    /// stacking ringers.
    /// </summary>
    public void LaunchIncomingCallRinger(string displayName)
    {
        // The notification is built before the active check, so it is built even when it is then
        // skipped; a null build and an active call both end in the same log line.
        var notification = GetFullScreenIncomingCallNotification(displayName);
        var isCallActive = IsNotificationActive(8414);
        if (notification != null && !isCallActive)
        {
            _notificationManager?.Notify(8414, notification);
        }
        else
        {
            LogDebug("Unable to display incoming call notification");
        }
    }

    public void CloseIncomingCallNotification()
    {
        // Any incoming alert under id 8414 is cleared, whether DisplayIncomingCallNotification or
        // LaunchIncomingCallRinger posted it.
        CloseNotification(8414);
    }


    public void BringAppToFront()
    {
        // This throws if the package has no launch intent, because the result is used without a
        // null check.
        Intent launchIntent = _context.PackageManager.GetLaunchIntentForPackage("com.lantedor.platformmobile");
        // ReorderToFront brings an existing activity forward instead of stacking a new one, and
        // NewTask is needed because the context may not be an activity.
        launchIntent.AddFlags(ActivityFlags.ReorderToFront);
        launchIntent.AddFlags(ActivityFlags.NewTask);

        _context.StartActivity(launchIntent);
    }

    public void DisplayOngoingCallNotification(string from)
    {
        try
        {
            var bundle = new Bundle();
            // The bundle imitates a remote push message so the app's push handling can send the
            // user back to the call.
            bundle.PutString("NotificationId", PENDING_INTENT_RETURNTOCALL_ID.ToString());
            bundle.PutString("ClickedAction", RETURN_TO_CALL_INTENT_KEY);
            bundle.PutString("RemoteMessage", RETURN_TO_CALL_INTENT_KEY);
            bundle.PutString("title", RETURN_TO_CALL_INTENT_KEY);
            bundle.PutString("body", RETURN_TO_CALL_INTENT_KEY);
            bundle.PutString("uniqueId", PAYLOAD_KEY);
            bundle.PutString("badge", "0");
            bundle.PutString("sourceEntity", PAYLOAD_KEY);
            bundle.PutString("payload", PAYLOAD_KEY);
            bundle.PutString("payloadType", PAYLOAD_KEY);
            bundle.PutString("isInMailbox", "false");

            // The bundle travels as the RemoteMessage extra of the package launch intent, through
            // request code 517.
            var intent = _context.PackageManager.GetLaunchIntentForPackage("com.lantedor.platformmobile");
            intent.PutExtra("RemoteMessage", bundle);

            var alertActivityPendingIntent = PendingIntent.GetActivity(_context, PENDING_INTENT_RETURNTOCALL_ID,
                intent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

            // This notification has no full-screen intent and no timeout, and its chronometer
            // counts elapsed call time upward.
            var notification = new Notification.Builder(_context, "ONGOING_CALL_CHANNELID")
                .SetOngoing(true)
                .SetContentIntent(alertActivityPendingIntent)
                .SetSmallIcon(AndroidApp.GetNotificationIconId())
                .SetCategory(Notification.CategoryCall)
                .SetChronometerCountDown(false)
                .SetUsesChronometer(true)
                .SetContentText(ResourcesProvider.GetString("STE_MESSAGE_INFO_ONGOING_CALL"))
                .SetContentTitle(from)
                .Build();

            // Id 8415 keeps the ongoing-call notification separate from the incoming one, which
            // uses 8414.
            _notificationManager.Notify(8415, notification);
        }
        catch (Exception exception)
        {
            LogDebug($"An error occured while generating intent : {exception.ToString()}");
        }
    }


    public void CloseNotification(int key)
    {
        // Cancelling an id that is not showing has no effect.
        _notificationManager.Cancel(key);
    }

    private bool IsNotificationActive(int pushCallId)
    {
        // IMPORTANT NOTE: The notifications should always have a unique id. If we ever are to have different notifications 
        // with the same ID, we should change the way we create and keep track of the notification ids, like a dictionary.
        return _notificationManager.GetActiveNotifications().Any(notification => notification.Id == pushCallId);
    }

    private void LogDebug(string message)
    {
        // Entries appear under the telecom service's log tag, so both classes log together.
        Log.Debug(nameof(WebRtcTelecomService), message);
    }

    /// <summary>
    /// Every incoming-style notification shares this full-screen, ongoing, timed-out setup.
    /// </summary>
    private Notification.Builder CreateBaseCallNotificationBuilder(string notificationChannelId, PendingIntent pendingIntent, string callerInfo)
    {
        // The caller's name or info goes in the content text under a fixed localized title, while
        // the ongoing notification puts the caller in the title instead.
        return new Notification.Builder(_context, notificationChannelId)
            .SetOngoing(true)
            .SetFullScreenIntent(pendingIntent, true)
            .SetSmallIcon(AndroidApp.GetNotificationIconId())
            .SetCategory(Notification.CategoryCall)
            .SetTimeoutAfter(NOTIFICATION_TIMEOUT_MS)
            .SetContentTitle(ResourcesProvider.GetString("STE_MESSAGE_INFO_INCOMING_CALL"))
            .SetContentText(callerInfo);
    }
}
