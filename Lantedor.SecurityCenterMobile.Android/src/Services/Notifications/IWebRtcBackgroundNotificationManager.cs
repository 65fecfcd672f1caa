/*
 * Contract for call notifications: building a full-screen incoming-call notification, ringing,
 * showing incoming and ongoing calls, closing notifications, and bringing the app to the front.
 */
using Android.App;

namespace Lantedor.SecurityCenterMobile.Android.Services.Notifications
{
    public interface IWebRtcBackgroundNotificationManager
    {
        Notification GetFullScreenIncomingCallNotification(string displayName);

        void LaunchIncomingCallRinger(string displayName);

        void DisplayIncomingCallNotification(string from);

        void DisplayOngoingCallNotification(string from);

        void BringAppToFront();

        /// <summary>
        /// Removes the "incoming call" notification
        /// </summary>
        void CloseIncomingCallNotification();

        /// <summary>
        /// Removes a specific notification
        /// </summary>
        void CloseNotification(int notificationKey);
    }
}
