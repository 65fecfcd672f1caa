using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Client.Model.Enumerations;
using Lantedor.Mobile.Interface;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Security Center client of the mobile server: its connection is a
    /// <see cref="MobileRestConnection"/>, which also carries the video notifications, and it
    /// holds the mobile features, push notification registration and advanced settings.
    /// </summary>
    public class MobileClient : SecurityCenterClient, ILogonStateChangeNotifiable
    {
        public MobileClient()
        {
            FeatureManager = new FeatureManager(this);
            PushNotificationManager = new PushNotificationsManager(this);
        }

        /// <summary>
        /// Settings the mobile server sends to its clients; empty until received.
        /// </summary>
        public AdvancedSettings AdvancedSettings { get; protected set; } = new AdvancedSettings();

        public IFeatureManager FeatureManager { get; }

        public IPushNotificationsManager PushNotificationManager { get; }

        /// <summary>
        /// Runs once the connection's streamer is up; nothing to do at this level.
        /// </summary>
        public virtual Task AfterLogonOperationAsync(LogonState logonState, CancellationToken? token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Changes an expired password before signing in; it cannot be cancelled.
        /// </summary>
        public Task<IRestResponse> ChangeExpiredPasswordAsync(string directory, string username, string oldPassword, string newPassword)
        {
            return ChangeExpiredPasswordAsync(directory, username, oldPassword, newPassword, null);
        }

        /// <summary>
        /// Whether the mobile server holds a Google API key: a <see cref="GoogleApiKeyState"/>
        /// value; NotRetrieved when the server does not answer OK.
        /// </summary>
        public async Task<string> GetGoogleApiKeyStateAsync()
        {
            var response = await Rest.ExecuteRequestAsync("/Mobile/GoogleApiKeyState", "GET", "").ConfigureAwait(false);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return GoogleApiKeyState.NotRetrieved;
            }
            return response.GetFieldFromResponse<string>("State");
        }

        /// <summary>
        /// Sends the device position while signed out, on its own connection authorized by a
        /// still valid token: an update of the mobile application entity.
        /// </summary>
        /// <param name="server">Address of the mobile server.</param>
        /// <param name="applicationId">The mobile application entity of this device.</param>
        /// <param name="registrationInfo">The device, sent in the mobile headers.</param>
        /// <param name="authorizationHeader">Token authorization header value.</param>
        public static async Task<IRestResponse> PushOfflineGpsPositionAsync(string server, Guid applicationId, MobileRegistrationInfo registrationInfo,
            string authorizationHeader, double latitude, double longitude, double altitude, double speed, double heading)
        {
            using var connection = new RestConnection(server, authorizationHeader, RestConnection.StreamerType.SSE);
            if (registrationInfo != null)
            {
                connection.AddAdditionalHeader(Globals.MobileUniqueDeviceIdHeader, registrationInfo.UniqueDeviceId, false);
                connection.AddAdditionalHeader(Globals.MobileMachineNameHeader, registrationInfo.DeviceName);
                connection.AddAdditionalHeader(Globals.MobileApplicationVersionHeader, registrationInfo.AppVersion, false);
            }

            var body = new JObject
            {
                ["Latitude"] = latitude,
                ["Longitude"] = longitude,
                ["Altitude"] = altitude,
                ["Speed"] = speed,
                ["Heading"] = heading
            };
            return await connection.ExecuteRequestAsync($"v2/Entities/{applicationId}", "PUT", body.ToString()).ConfigureAwait(false);
        }

        /// <summary>
        /// Every connection of this client is a mobile one.
        /// </summary>
        protected override RestConnection CreateRestConnection(string url, string username, string password, string authToken)
        {
            if (!string.IsNullOrEmpty(username))
            {
                return new MobileRestConnection(this, StreamerType, url, username, password);
            }
            return new MobileRestConnection(this, StreamerType, url, authToken);
        }
    }
}
