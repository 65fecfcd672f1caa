/*
 * Android application class that adds double-back-to-exit handling, a foreground check and a kill
 * request to the shared App. Its constructor pulls the toast, analytics and kill-event services
 * from InstanceResolver, so the container must already hold them when it is built. ExitApp arms a
 * flag that a main-looper timer clears; a second ExitApp call before that reset reaches KillApp,
 * which publishes the kill event.
 */
using Android.App;
using Android.OS;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Resources;
using Lantedor.SecurityCenterMobile.Common;
using App = Lantedor.SecurityCenterMobile.Common.App;

namespace Lantedor.SecurityCenterMobile.Android
{
    sealed class AndroidApp : App, IBackButtonExitApp
    {
        /// <summary>
        /// Length of the window, in milliseconds, in which a second back press exits the app.
        /// </summary>
        const int _pressedBackTimeOut = 2000; // 2 secondes

        private readonly IToastMessageService _toastMessageService;

        private readonly IAnalyticsService _analyticsService;

        private readonly KillAppRequestEvent _killAppRequestEvent;

        /// <summary>
        /// Set by ExitApp and cleared by the callback it posts to the main looper.
        /// </summary>
        private bool _pressedBackOnce;

        public AndroidApp()
        {
            _toastMessageService = InstanceResolver.Resolve<IToastMessageService>();
            _analyticsService = InstanceResolver.Resolve<IAnalyticsService>();
            _killAppRequestEvent = InstanceResolver.Resolve<KillAppRequestEvent>();
        }

        public void ExitApp()
        {
            // If the user pressed back twice, close the app.
            if (_pressedBackOnce)
            {
                _analyticsService.TrackEvent("KillAndroidAppOnDoubleBack", null);
                KillApp();
            }

            // Runs on every call, also right after KillApp, since the branch above does not
            // return; each call posts its own 2000 ms reset, so an earlier timer can clear the
            // flag set by a later press.
            _pressedBackOnce = true;
            _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_MESSAGE_INFO_PRESS_BACK_TWICE_TO_EXIT"));

            // Otherwise, wait before resetting the value to avoid brutal exit of the app when clicking back a lot
            new Handler(Looper.MainLooper).PostDelayed(() => _pressedBackOnce = false, _pressedBackTimeOut);
        }

        public static int GetNotificationIconId()
        {
            return 2131230912;
        }

        public bool IsInBackground()
        {
            // GetMyMemoryState fills the info for the calling process; any importance other than
            // Foreground, such as Visible or Service, counts as background.
            var activityManagerInfo = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(activityManagerInfo);

            return activityManagerInfo.Importance != Importance.Foreground;
        }

        public void KillApp()
        {
            // Publishes false to the event's subscribers; the shutdown itself is left to whoever
            // handles it.
            _killAppRequestEvent.Publish(false);
        }
    }
}
