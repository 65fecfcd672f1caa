/*
 * Handles Firebase Cloud Messaging callbacks for the Android app. The data payload of each
 * incoming message goes to an offline notification helper for parsing, and each refreshed device
 * token goes to the push token service resolved from the container.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.SecurityCenterMobile.Android.Helpers;
using Lantedor.SecurityCenterMobile.Common.Helpers;
using Lantedor.SecurityCenterMobile.Common.Services;
using Android.App;
using Firebase.Messaging;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
	[Service(Exported = false)]
	[IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
	public class FirebaseNotificationService : FirebaseMessagingService
	{
		// A new helper is created for every message. Any exception it throws is caught and traced,
		// so a bad payload never escapes this callback.
		public override void OnMessageReceived(RemoteMessage message)
		{
			var notificationHelper = new OfflineNotificationHelper();
			try
			{
				notificationHelper.ParseIncomingNotification(this, message.Data);
			}
			catch (System.Exception ex)
			{
				Logger.Trace(this, "Error", "Notification received error", ex.Message);
			}
		}

		// The token service is resolved on every call. The token is passed on unchanged, even when
		// it is null, and is tagged as a new FCM token.
		public override void OnNewToken(string? token)
		{
			Logger.Trace(this, "Information", "Device token received for registration", string.Empty);
			var notificationTokenRegistrationService = InstanceResolver.Resolve<IPushNotificationTokenService>();
			notificationTokenRegistrationService.UpdateToken(TokenContext.FcmNewToken, token);
		}
	}
}
