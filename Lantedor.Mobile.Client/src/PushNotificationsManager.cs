using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Exposes features to register the device to the SC server in order to receive push notifications.
    /// </summary>
    public sealed class PushNotificationsManager : IPushNotificationsManager
    {
        private readonly ISecurityCenterClient _client;
        private CancellationTokenSource _registrationCancellationSource;

        /// <summary>
        /// Occurs when the token is outdated and needs to be refreshed.
        /// </summary>
        public event EventHandler<PushNotificationRegistration> ResetRegistrationTokenEvent;

        internal PushNotificationRegistration PendingRegistration { get; private set; }

        internal PushNotificationsManager(ISecurityCenterClient scClient)
        {
            _client = scClient;
        }

        /// <summary>
        /// Registers to push notifications.
        /// Is expected to be called after the emission of the <see cref="IMobileServer.ConnectionOpenEvent"/>.
        /// </summary>
        /// <param name="registration"></param>
        /// <returns>The registration id.</returns>
        public async Task<string> RegisterNotificationHandleAsync(PushNotificationRegistration registration)
        {
            // Stored even when no REST connection exists, so a registration requested too early is
            // still kept.
            PendingRegistration = registration;

            try
            {
                // Cancels any registration already running so that only the latest one finishes;
                // that source may already be disposed, which is ignored.
                _registrationCancellationSource?.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }

            if (_client.Rest != null)
            {
                using (var cancellationTokenSource = new CancellationTokenSource())
                {
                    // The field keeps referring to this source after the using block disposes it,
                    // which is why the Cancel above catches ObjectDisposedException.
                    _registrationCancellationSource = cancellationTokenSource;
                    var cancellationToken = cancellationTokenSource.Token;

                    IRestResponse response;
                    try
                    {
                        response = await _client.Rest.ExecuteRequestAsync("/MobilePushNotifications/Registration", "POST", JsonConvert.SerializeObject(registration), cancellationToken).ConfigureAwait(false);
                    }
                    catch (RestResponseException rex)
                    {
                        // A cancelled call returns an empty id instead of throwing; any other
                        // failure is rethrown.
                        if (rex.Response?.Cancelled == true)
                        {
                            return string.Empty;
                        }
                        throw;
                    }

                    // A newer registration may have cancelled this one after the response arrived;
                    // then its result is dropped.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Return if call was cancelled.
                        return string.Empty;
                    }

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        _client.DiagnosticManager.TraceLocal("Debug", "PushNotificationsManager", "Registered for push notifications.", string.Empty);
                        LastRegisrationId = response.GetFieldFromResponse<string>("RegistrationId");
                        return LastRegisrationId;
                    }

                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        _client.DiagnosticManager.TraceLocal("Warning", "PushNotificationsManager", "Push notifications token where not found on server.", "Reset your token");
                        // A 404 means the server does not know the token; subscribers are expected
                        // to get a new token and register again.
                        ResetRegistrationTokenEvent?.Invoke(this, registration);
                    }
                    else
                    {
                        _client.DiagnosticManager.TraceLocal("Warning", "PushNotificationsManager", "Failed to register for push notifications.", $"Http response: {response.StatusCode}");
                    }
                }
            }
            else
            {
                _client.DiagnosticManager.TraceLocal("Debug", "PushNotificationsManager", "Did not register for push notifications.", $"Rest connection is not created. Is registration pending: {PendingRegistration != null}.");
            }

            // An empty string means nothing was registered, whether because of a missing
            // connection, a failure or a cancellation.
            return string.Empty;
        }

        /// <summary>
        /// Unregisters from push notifications.
        /// </summary>
        /// <param name="registrationId">Registration id.</param>
        public Task<IRestResponse> UnregisterNotificationHandleAsync(string registrationId)
        {
            // A null or empty id sends no request and returns a synthetic OK response.
            if (!string.IsNullOrEmpty(registrationId))
            {
                _client.DiagnosticManager.TraceLocal("Debug", "PushNotificationsManager", "Unregistered from push notifications.", string.Empty);
                return _client.Rest.ExecuteRequestAsync($"/MobilePushNotifications/Registration/{registrationId}", "DELETE");
            }
            return Task.FromResult((IRestResponse)new RestResponse(HttpStatusCode.OK, false));
        }

        /// <summary>
        /// Retrieves a list of pending push notifications from the SC server
        /// </summary>
        /// <returns>List of notifications</returns>
        public async Task<List<Notification>> GetNotificationsAsync()
        {
            // Returns null, not an empty list, when there is no REST connection.
            if (_client.Rest == null) return null;

            IRestResponse response = await _client.Rest.ExecuteRequestAsync("/MobilePushNotifications/Entries", "GET", "");

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<List<Notification>>(response.Body);
            }
            else
            {
                throw new Exception($"Unable to retreive notifications ({response.StatusCode})");
            }
        }

        /// <summary>
        /// Modifies pending notifications on the SC server.
        /// Currently allows you to manually set the status of the notification.
        /// </summary>
        /// <param name="notificationUpdates">The notification updates to send.</param>
        public Task UpdateNotificationsAsync(IEnumerable<NotificationUpdate> notificationUpdates)
        {
            var jsonArray = JArray.FromObject(notificationUpdates);
            return _client.Rest.ExecuteRequestAsync("/MobilePushNotifications/EntryUpdates", "POST", jsonArray.ToString());
        }

        /// <summary>
        /// Clears a list of notifications.
        /// Used easily clear a set of notifications when interacting with other notifications from the same source.
        /// </summary>
        /// <param name="notificationIds">The ids of the notifications to clear.</param>
        public async Task ClearNotificationsAsync(IEnumerable<Guid> notificationIds)
        {
            foreach (var notificationId in notificationIds)
            {
                // Deletes are sent one at a time in order; a thrown failure stops the rest of the
                // ids.
                await _client.Rest.ExecuteRequestAsync($"/MobilePushNotifications/Entries/{notificationId}", "DELETE", "");
            }
        }

        /// <summary>
        /// Clears all notifications.
        /// </summary>
        public Task ClearAllNotificationsAsync()
        {
            return _client.Rest.ExecuteRequestAsync("/MobilePushNotifications/Entries", "DELETE", "");
        }

        /// <summary>
        /// Gets the last registration id.
        /// </summary>
        public string LastRegisrationId { get; private set; }
    }
}
