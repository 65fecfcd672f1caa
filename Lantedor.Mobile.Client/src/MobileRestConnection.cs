/*
 * Adapts a REST connection for a mobile client and turns server pushes into public events. The
 * private constructor sets the entities hub name, the connection test path and an HTTP client
 * pool, and the public constructors then set up the connection with either credentials or an
 * authorization token. ConfigureStreamer subscribes to pushes: with a SignalR streamer it listens
 * on the entities hub proxy and on a second "MediaHub" proxy over the same hub connection;
 * otherwise it listens to the SSE streamer's unknown-message event and maps each message name to
 * the same handlers. Either way, the same events are raised. A fetch-event push makes it GET the
 * pending session events and feed each one back through the streamer.
 */
using Lantedor.Media.Gateway.Client;
using Lantedor.Media.Gateway.Client.Args;
using static Lantedor.Media.Gateway.Client.Common.SignalREvent;
using Lantedor.Mobile.Interface;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Connection.Streamers;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Client
{
    public class MobileRestConnection : RestConnection, IMobileRestConnection
    {
        /// <summary>
        /// Receives the LoggedOn notification each time OnConnectionTask runs.
        /// </summary>
        private readonly ILogonStateChangeNotifiable _logonStateChangeNotifiable;
        /// <summary>
        /// Assigned only on the SignalR path of ConfigureStreamer; it stays null when SSE is used.
        /// </summary>
        private IHubProxy _mediaHubProxy = null;

        public string MobileUniqueDeviceId { get; set; }
        /// <summary>
        /// When true, ExecuteRequestAsync goes through the web-request overload instead of the base
        /// request path.
        /// </summary>
        public bool ShouldForceWebRequests { get; set; }

        /// <summary>
        /// Shared setup that both public constructors run before SetupConnection, so the hub name,
        /// test URL and client pool already exist when the connection is set up.
        /// </summary>
        private MobileRestConnection(ILogonStateChangeNotifiable logonStateChangeNotifiable,
            StreamerType streamerType = StreamerType.SignalR)
            : base(streamerType)
        {
            AppName = "Unknown";
            EntitiesStreamHubName = "MobileEntitiesStreamHub";
            _restConnectionTestUrl = "v2/help";
            _logonStateChangeNotifiable = logonStateChangeNotifiable;

            // The pool is given a factory that calls BuildHttpClient to create its clients.
            _poolHttpClient = new HttpClientPool(true, () => BuildHttpClient());
        }

        public MobileRestConnection(ILogonStateChangeNotifiable logonStateChangeNotifiable, StreamerType streamerType, string url, string username, string password)
            : this(logonStateChangeNotifiable, streamerType)
        {
            SetupConnection(url, username, password);
        }

        public MobileRestConnection(ILogonStateChangeNotifiable logonStateChangeNotifiable, StreamerType streamerType, string url, string authorizationToken)
            : this(logonStateChangeNotifiable, streamerType)
        {
            SetupConnection(url, authorizationToken);
        }

        public override void Dispose()
        {
            // Removes the handler that ConfigureStreamer attached on the SSE path, so the streamer
            // no longer calls back into this instance; SignalR streamers need no detaching here.
            if (_restStreamer is SSEStreamer)
            {
                (_restStreamer as SSEStreamer).UnknownMessageReceived -= SSEStreamer_UnknownMessageReceived;
            }
            base.Dispose();
        }

        public override Task DisposeAsync()
        {
            // Same detaching as in Dispose, so either disposal path leaves the SSE streamer
            // without this handler.
            if (_restStreamer is SSEStreamer)
            {
                (_restStreamer as SSEStreamer).UnknownMessageReceived -= SSEStreamer_UnknownMessageReceived;
            }
            return base.DisposeAsync();
        }

        public event Action<JObject> MobileRegistered;
        public event Action<JObject> NotificationReceived;
        public event Action<bool> ConnectionForceDropped;
        public event EventHandler<ReceiveTimelineContentArgs> VideoReceiveTimelineContent;
        public event EventHandler<TeardownArgs> VideoTeardown;
        public event EventHandler<ReceivePlayerStateArgs> VideoReceivePlayerState;
        public event EventHandler<ReceiveStreamingConnectionStatusArgs> VideoReceiveStreamingConnectionStatus;
        public event EventHandler<ReceiveErrorDetailsArgs> VideoReceiveErrorDetails;
        public event EventHandler<ReceivePlaySpeedChangeArgs> VideoReceivePlaySpeedChange;

        public override void ConfigureStreamer()
        {
            if (_restStreamer is SignalRStreamer signalrStreamer)
            {
                // SignalR delivers these payloads as JSON strings, so they are parsed into JObject
                // here; the SSE path already receives a JObject and passes it through unchanged.
                signalrStreamer.HubProxy.On<string>("mobileRegistered", payload => { OnMobileRegistered(JObject.Parse(payload)); });
                signalrStreamer.HubProxy.On<string>("notificationReceived", payload => { OnNotificationReceived(JObject.Parse(payload)); });
                signalrStreamer.HubProxy.On<bool>("disconnectRequest", tryReconnect => { OnDisconnectRequest(tryReconnect); });
                // The fetch runs without being awaited, so the hub callback returns at once and
                // any fetched events arrive later through the streamer.
                signalrStreamer.HubProxy.On("fetchEvent", () => { FetchEventRequestAsync().FireAndForget(); });

                // Media pushes come from a separate hub, so a second proxy is created on the same
                // underlying connection and its messages are wrapped into the Video* events.
                _mediaHubProxy = signalrStreamer.HubConnection.CreateHubProxy("MediaHub");
                _mediaHubProxy.On<Guid, PlayerState>("receivePlayerState", OnReceivePlayerState);
                _mediaHubProxy.On<Guid, StreamingStatus>("receiveStreamingConnectionStatus",
                    OnReceiveStreamingConnectionStatus);
                _mediaHubProxy.On<Guid, ErrorDetails>("receiveErrorDetails", OnReceiveErrorDetails);
                _mediaHubProxy.On<Guid, PlaySpeedChange>("receivePlaySpeedChange", OnReceivePlaySpeedChange);
                _mediaHubProxy.On<Guid, TimelineContentUpdate>("receiveTimelineContent", OnReceiveTimelineContent);
                _mediaHubProxy.On<Guid, string>("teardown", OnStreamTeardown);
            }
            else
            {
                // Any streamer that is not SignalR is treated as SSE, where pushes the base
                // streamer does not recognise arrive as unknown messages.
                var sseStreamer = _restStreamer as SSEStreamer;
                sseStreamer.UnknownMessageReceived += SSEStreamer_UnknownMessageReceived;
            }
        }

        public override Task OnConnectionTask(CancellationToken? cancellationToken = null)
        {
            // A missing token becomes CancellationToken.None, so the logon notification can always
            // be awaited.
            return _logonStateChangeNotifiable.AfterLogonOperationAsync(LogonState.LoggedOn, cancellationToken ?? CancellationToken.None);
        }

        public void OnMobileRegistered(JObject payload)
        {
            MobileRegistered?.Invoke(payload);
        }

        public void OnNotificationReceived(JObject payload)
        {
            NotificationReceived?.Invoke(payload);
        }

        public void OnDisconnectRequest(bool tryReconnect)
        {
            ConnectionForceDropped?.Invoke(tryReconnect);
        }

        public override Task<Sdk.Rest.Client.Client.Interfaces.IRestResponse> ExecuteRequestAsync(string uri, string verb, string body, 
            CancellationToken? cancelToken = null, string contentType = null)
        {
            if (ShouldForceWebRequests)
            {
                // Calls the six-argument overload with no request modifier, and the caller's
                // contentType is not passed on.
                return ExecuteRequestAsync(uri, verb, body, null, cancelToken, null);
            }
            else
                return base.ExecuteRequestAsync(uri, verb, body, cancelToken, contentType);
        }

        /// <summary>
        /// Wraps the base retry call and repeats it while the server answers 409 Conflict; any
        /// other status returns at once. With RetryCount = 2, three Conflicts in a row give three
        /// calls and three delays, after which the last Conflict response is returned.
        /// </summary>
        public override async Task<System.Net.WebResponse> ExecuteWebRequestWithRetryAsync(string uri, string method, object body, Action<System.Net.HttpWebRequest> modifyRequest = null,
            CancellationToken? cancelToken = null, string contentType = null)
        {
            int retryCount = 0;
            System.Net.WebResponse lastResponse;
            do
            {
                lastResponse = await base.ExecuteWebRequestWithRetryAsync(uri, method, body, modifyRequest, cancelToken, contentType);
                var statusCode = lastResponse.ExtractHttpStatusCode();
                if (statusCode == System.Net.HttpStatusCode.Conflict)
                {
                    retryCount++;
                    // The delay also runs after the final Conflict, just before the loop exits.
                    await Task.Delay(RetryDelay).ConfigureAwait(false);
                }
                else
                {
                    return lastResponse;
                }
            }
            while (retryCount <= RetryCount);
            return lastResponse;
        }

        private async Task FetchEventRequestAsync()
        {
            // The GET has an empty body and returns the events the server has queued for this
            // session.
            var response = await ExecuteRequestAsync("/Mobile/SessionEvent", "GET", "").ConfigureAwait(false);
            // Anything other than 200 with a non-empty body is ignored silently.
            if (response.StatusCode == System.Net.HttpStatusCode.OK && response.Body.Length > 0)
            {

                // The body is expected to be a JSON array of strings; each string goes to the
                // streamer's event entry point, the same route that streamed entity events take.
                var eventList = JArray.Parse(response.Body);
                foreach (var entry in eventList)
                {
                    _restStreamer?.Entity_EventReceived(entry.Value<string>());
                }
            }
        }

        /// <summary>
        /// These private handlers are shared by the SignalR and SSE paths and raise each event with
        /// this connection as the sender.
        /// </summary>
        private void OnReceiveTimelineContent(Guid streamId, TimelineContentUpdate timelineContentUpdate)
        {
            VideoReceiveTimelineContent?.Invoke(this, new ReceiveTimelineContentArgs(streamId, timelineContentUpdate));
        }

        private void OnStreamTeardown(Guid streamId, string reason)
        {
            VideoTeardown?.Invoke(this, new TeardownArgs(streamId, reason));
        }

        private void OnReceivePlayerState(Guid streamId, PlayerState playerState)
        {
            VideoReceivePlayerState?.Invoke(this, new ReceivePlayerStateArgs(streamId, playerState));
        }

        private void OnReceiveStreamingConnectionStatus(Guid streamId, StreamingStatus status)
        {
            VideoReceiveStreamingConnectionStatus?.Invoke(this, new ReceiveStreamingConnectionStatusArgs(streamId, status));
        }

        private void OnReceiveErrorDetails(Guid streamId, ErrorDetails errorDetails)
        {
            VideoReceiveErrorDetails?.Invoke(this, new ReceiveErrorDetailsArgs(streamId, errorDetails));
        }

        private void OnReceivePlaySpeedChange(Guid streamId, PlaySpeedChange speedChange)
        {
            VideoReceivePlaySpeedChange?.Invoke(this, new ReceivePlaySpeedChangeArgs(streamId, speedChange));
        }

        /// <summary>
        /// Message names are matched in lower case, and any message not listed here is ignored.
        /// </summary>
        private void SSEStreamer_UnknownMessageReceived(object sender, SSEStreamer.UnknownMessageEventArgs e)
        {
            switch (e.Message)
            {
                case "errordetailsmediaconnection":
                    // Each media message carries a StreamId plus an object named after its kind,
                    // which is turned into the matching type before the shared handler runs.
                    var streamId = e.Payload.SelectGuidToken("StreamId").Value;
                    var errorDetailsJObject = e.Payload.SelectJObjectToken("ErrorDetails");
                    var errorDetails = errorDetailsJObject.ToObject<ErrorDetails>();

                    OnReceiveErrorDetails(streamId, errorDetails);
                    break;

                case "timelinecontentmediaconnection":
                    streamId = e.Payload.SelectGuidToken("StreamId").Value;
                    var timelineContentUpdateJObject = e.Payload.SelectJObjectToken("TimelineContentUpdate");
                    var timelineContentUpdate = timelineContentUpdateJObject.ToObject<TimelineContentUpdate>();

                    OnReceiveTimelineContent(streamId, timelineContentUpdate);
                    break;

                case "playspeedchangemediaconnection":
                    streamId = e.Payload.SelectGuidToken("StreamId").Value;
                    var playSpeedChangeJObject = e.Payload.SelectJObjectToken("PlaySpeedChange");
                    var playSpeedChange = playSpeedChangeJObject.ToObject<PlaySpeedChange>();

                    OnReceivePlaySpeedChange(streamId, playSpeedChange);
                    break;

                case "streamingstatusmediaconnection":
                    streamId = e.Payload.SelectGuidToken("StreamId").Value;
                    var streamingStatusJObject = e.Payload.SelectJObjectToken("StreamingStatus");
                    var streamingStatus = streamingStatusJObject.ToObject<StreamingStatus>();

                    OnReceiveStreamingConnectionStatus(streamId, streamingStatus);
                    break;

                case "statemediaconnection":
                    streamId = e.Payload.SelectGuidToken("StreamId").Value;
                    var playerStateJObject = e.Payload.SelectJObjectToken("PlayerState");
                    var playerState = playerStateJObject.ToObject<PlayerState>();

                    OnReceivePlayerState(streamId, playerState);
                    break;

                case "disconnectrequest":
                    // Mirrors the SignalR "disconnectRequest" push, with the flag read from the
                    // payload's TryReconnect field.
                    var tryReconnect = e.Payload.SelectBoolToken("TryReconnect").Value;

                    OnDisconnectRequest(tryReconnect);
                    break;

                case "mobileregistered":
                    // The whole payload is passed on as is, the same as the parsed string on the
                    // SignalR path.
                    OnMobileRegistered(e.Payload);
                    break;

                case "notificationreceived":
                    OnNotificationReceived(e.Payload);
                    break;

                case "teardownmediaconnection":
                    streamId = e.Payload.SelectGuidToken("StreamId").Value;
                    // Unlike the other media messages, the reason is a plain string and is passed
                    // on without deserialising.
                    var reason = e.Payload.SelectStringToken("Reason");

                    OnStreamTeardown(streamId, reason);
                    break;

                case "fetchevent":
                    // Same fire-and-forget fetch as the SignalR "fetchEvent" push.
                    FetchEventRequestAsync().FireAndForget();
                    break;
            }
        }
    }
}
