using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Manages the registration for push notifications
    /// </summary>
    public interface IPushNotificationsManager
    {
        /// <summary>
        /// Raised when the manager is resetting the registration token
        /// </summary>
        event EventHandler<PushNotificationRegistration> ResetRegistrationTokenEvent;

        /// <summary>
        /// Returns the id of the last device registration session
        /// </summary>
        string LastRegisrationId { get; }

        /// <summary>
        /// Registers current device for push notifications
        /// </summary>
        /// <param name="registration">The registration token</param>
        /// <returns>Returns the registration id</returns>
        Task<string> RegisterNotificationHandleAsync(PushNotificationRegistration registration);

        /// <summary>
        /// Unregisters a device notification handle
        /// </summary>
        /// <param name="registrationId">The previous registration id if available, null otherwise</param>
        Task<IRestResponse> UnregisterNotificationHandleAsync(string registrationId);

        /// <summary>
        /// Gets the updated post notifications
        /// </summary>
        /// <returns>Returns the notifications</returns>
        Task<List<Notification>> GetNotificationsAsync();

        /// <summary>
        /// Updates post notifications
        /// </summary>
        /// <param name="notificationUpdates">The notifications to update</param>
        Task UpdateNotificationsAsync(IEnumerable<NotificationUpdate> notificationUpdates);

        /// <summary>
        /// Clears all post notifications
        /// </summary>
        Task ClearAllNotificationsAsync();

        /// <summary>
        /// Clears the provided post notifications
        /// </summary>
        /// <param name="notificationIds">The notifications to clear</param>
        Task ClearNotificationsAsync(IEnumerable<Guid> notificationIds);
    }
}

namespace Lantedor.Mobile.Client.Model
{
    /// <summary>
    /// Notification service name
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum PushNotificationServiceType
    {
        /// <summary>
        /// Apple Push Notification Service
        /// </summary>
        Apns,

        /// <summary>
        /// Google Cloud Messaging
        /// </summary>
        Gcm
    }
}
