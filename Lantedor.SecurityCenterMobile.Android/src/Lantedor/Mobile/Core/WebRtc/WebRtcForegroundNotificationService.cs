/*
 * Foreground service of the phone-call type that shows a full-screen call notification built from
 * its launch intent. It reads the AppLaunchPayload bundle and converts it to call data. If no data
 * comes out it stops itself; otherwise it promotes itself to the foreground with the notification.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.SecurityCenterMobile.Android.Services.Notifications;

namespace Lantedor.Mobile.Core.WebRtc
{
    [Service(Name = "Lantedor.SecurityCenterMobile.Services.Telecom.ForegroundCallLauncherService", Exported = false, Enabled = true,
              ForegroundServiceType = global::Android.Content.PM.ForegroundService.TypePhoneCall)]
    public class WebRtcForegroundNotificationService : Service
    {
        /// <summary>
        /// Started-only service; returning null refuses binding.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            var callData = intent.GetBundleExtra("AppLaunchPayload").ToAndroidWebRtcConnectionData();
            if (callData == null)
            {
                StopSelf();
                // NotSticky is returned in both branches, so the system does not restart the
                // service after killing it.
                return StartCommandResult.NotSticky;
            }

            var notificationManager = new WebRtcBackgroundNotificationManager(ApplicationContext);
            Notification notification = notificationManager.GetFullScreenPushCallNotification(callData);
            // 8414 is the notification id; TypePhoneCall matches the foreground service type
            // declared in the Service attribute.
            StartForeground(8414, notification, global::Android.Content.PM.ForegroundService.TypePhoneCall);
            return StartCommandResult.NotSticky;
        }
    }
}
