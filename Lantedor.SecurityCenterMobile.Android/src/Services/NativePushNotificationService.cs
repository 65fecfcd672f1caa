using System;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Extensions;
using AndroidX.Core.App;
using Firebase.Installations;
using Firebase.Messaging;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.SecurityCenterMobile.Common.Helpers;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
    /// <summary>
    /// This service is responsible of retrieving the native push notification handle.
    /// </summary>
    public class NativePushNotificationService : INativePushNotificationService
    {


        #region INativePushNotificationService implementation

        /// <inheritdoc />
        public bool AreRemoteNotificationsEnabled() => NotificationManagerCompat.From(Application.Context).AreNotificationsEnabled();

        /// <summary>
        /// Refreshes the push notification token by deleting the current token and fetching a new one.
        /// </summary>
        /// <returns>The new push notification token.</returns>
        public async Task<string> RefreshPushHandleTokenAsync()
        {
            try
            {
                // The installation is deleted before the token so the token fetched below is newly
                // issued rather than a cached one for the old installation.
                await FirebaseInstallations.Instance.Delete();
                await FirebaseMessaging.Instance.DeleteToken();
                return (await FirebaseMessaging.Instance.GetToken()).ToString()!;
            }
            catch (Exception ex)
            {
                // Failures are only traced; callers receive an empty string and must treat it as
                // "no token".
                Helpers.Logger.Trace(this, "Error", "An error has occurred while refreshing token", ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the current push notification handle token.
        /// </summary>
        /// <returns>The current push notification token.</returns>
        public async Task<string> GetCurrentPushHandleTokenAsync()
        {
            // A null token yields an empty string, so callers never get null from this method.
            return (await FirebaseMessaging.Instance.GetToken())?.ToString() ?? string.Empty;
        }

        #endregion
    }
}
