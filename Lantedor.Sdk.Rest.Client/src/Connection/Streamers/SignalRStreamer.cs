/*
 * Runs the entity stream over a SignalR hub. StartStreamerAsync builds a HubConnection to the
 * parent's server URL with the authorization and additional headers. It wires server-invoked hub
 * methods to the base-class Entity_, Request_ and Report_ handlers, then starts the hub and checks
 * the logon. This setup runs as a job on _streamerTaskQueue, and OnConnectionTask follows only
 * when that job returns OK. Hub state changes reach OnStateChangedAsync through the StateChanged
 * handler. Outgoing invokes go through the hub proxy, only while the hub is Connected, and add
 * rough send sizes to the parent's Stats.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Connection.Streamers
{
    /// <summary>
    /// Streamer class using the SignalR protocol.
    /// </summary>
    public class SignalRStreamer : StreamerBase
    {
        // SignalR
        protected HubConnection _directoryHub = null;
        /// <summary>
        /// Null before the first start and after a stop; both invokes check it before sending.
        /// </summary>
        protected IHubProxy _entitiesStreamHubProxy = null;
        /// <summary>
        /// When null, the hub starts with its default transport.
        /// </summary>
        protected IClientTransport _clientTransport = null;

        public override string StreamerConnectionId
        {
            get { return _directoryHub != null ? _directoryHub.ConnectionId : null; }
        }

        /// <summary>
        /// Affects only a hub that already exists; each new hub built in StartStreamerAsync takes
        /// _parent.AuthorizationHeader instead.
        /// </summary>
        public override string AuthorizationHeader
        {
            set
            {
                if (_directoryHub != null)
                    _directoryHub.Headers["Authorization"] = value;
            }
        }

        public HubConnection HubConnection { get => _directoryHub; }

        public IHubProxy HubProxy { get => _entitiesStreamHubProxy; }

        public IClientTransport ClientTransport { get => _clientTransport; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SignalRStreamer(RestConnection parent) : base(parent)
        {
        }

        /// <summary>
        /// Overrides the default signalr transport method used to connect and communicate with the service.
        /// </summary>
        /// <param name="transport"></param>
        public void OverrideDefaultSignalRTransport(IClientTransport transport)
        {
            // The transport can be replaced only while Disconnected; it takes effect at the next
            // start.
            if (StreamerConnectionState != ConnectionState.Disconnected)
                throw new Exception("Configure it before establishing a connection!");

            _clientTransport = transport;
        }

        /// <summary>
        /// In an async void method, an escaping exception has no caller to observe it, so any
        /// failure while reporting the state is caught and dropped here.
        /// </summary>
        private async void DirectoryRestHub_StateChanged(StateChange state)
        {
            try
            {
                await OnStateChangedAsync(state.NewState.ToConnectionState());
            }
            catch (Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Result mapping: a 401 from the hub start gives Unauthorized. Any other start failure
        /// gives RequestTimeout with a false flag, and cancellation gives RequestTimeout with a
        /// true flag. A hub not Connected after start, or a failed logon check, gives Unauthorized;
        /// otherwise the result is OK.
        /// </summary>
        public override async Task<IRestResponse> StartStreamerAsync(CancellationToken cancelToken)
        {
            var response = await _streamerTaskQueue.Enqueue(async () =>
            {
                _streamerStarted = true;

                // Cancels a start that may still be in progress. Linking to the caller's token
                // lets either the caller or StopStreamerInternalImplAsync abort this start.
                if (_startStreamerToken != null)
                {
                    _startStreamerToken.Cancel();
                    _startStreamerToken.Dispose();
                    _startStreamerToken = null;
                }

                _startStreamerToken = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);

                // Each start builds a new hub; the header initializer takes the parent's current
                // authorization value.
                _directoryHub = new HubConnection(_parent.RestServerUrl)
                {
                    Headers = { ["Authorization"] = _parent.AuthorizationHeader }
                };

                // Each value is itself a key/value pair. Dictionary-style Add throws when the key
                // is already present, such as a second Authorization entry.
                foreach (KeyValuePair<string, string> additionalHeader in _parent.AdditionalHeaders.Values)
                {
                    _directoryHub.Headers.Add(additionalHeader.Key, additionalHeader.Value);
                }

                _directoryHub.StateChanged += DirectoryRestHub_StateChanged;

                _entitiesStreamHubProxy = _directoryHub.CreateHubProxy(_parent.EntitiesStreamHubName);

                // Each registration maps a server-invoked method name and its argument types onto
                // a base-class handler. The types must match what the server sends for the call to
                // bind.
                _entitiesStreamHubProxy.On<Guid, string, uint>("entityInvalidated", (id, entityType, flags) => Entity_Invalidated(id, entityType, flags));
                _entitiesStreamHubProxy.On<Guid, string>("entityRemoved", (id, entityType) => Entity_Removed(id, entityType));
                _entitiesStreamHubProxy.On<Guid, string>("entityAdded", (id, entityType) => Entity_Added(id, entityType));
                _entitiesStreamHubProxy.On<string>("eventReceived", (apiEvent) => Entity_EventReceived(apiEvent));
                _entitiesStreamHubProxy.On<string>("queryReceived", (query) => Report_QueryReceived(query));
                // The request arrives as JSON text and is parsed before being handed on.
                _entitiesStreamHubProxy.On<Guid, string, Guid, Guid>("requestReceived", (id, request, user, application) => Request_Received(id, JObject.Parse(request), user, application));
                _entitiesStreamHubProxy.On<Guid, string, string, string, string, string>("consoleCommandRequestReceived", (id, group, method, param1, param2, param3) => Request_ConsoleCommandReceived(id, group, method, param1, param2, param3));
                // The lambda reads the field when the message arrives, so it disposes whichever
                // hub the field holds at that moment.
                _entitiesStreamHubProxy.On("disposed", () => { _directoryHub.Dispose(); });

                _parent.ConfigureStreamer();

                // The local copy keeps this start working on its own hub even if a stop nulls the
                // field meanwhile.
                var hub = _directoryHub;

                try
                {
                    if (_clientTransport != null)
                        await hub.Start(_clientTransport).WithCancellation(_startStreamerToken.Token).ConfigureAwait(false);
                    else
                        await hub.Start().WithCancellation(_startStreamerToken.Token).ConfigureAwait(false);
                }
                catch (HttpClientException ex)
                {
                    // On every exit path the token source is dropped without being disposed, so a
                    // later stop has nothing to cancel.
                    _startStreamerToken = null;

                    // Only an HTTP 401 counts as an authorization failure; any other HTTP error
                    // from the start is reported as a timeout.
                    if (ex.Response.StatusCode == HttpStatusCode.Unauthorized)
                        return new RestResponse(HttpStatusCode.Unauthorized, false);
                    else
                        return new RestResponse(HttpStatusCode.RequestTimeout, false);
                }
                catch (Exception)
                {
                    _startStreamerToken = null;

                    return new RestResponse(HttpStatusCode.RequestTimeout, false);
                }

                // Both tokens are checked because the start may complete just as a cancellation
                // arrives.
                if (_startStreamerToken.IsCancellationRequested || cancelToken.IsCancellationRequested)
                {
                    _startStreamerToken = null;

                    return new RestResponse(HttpStatusCode.RequestTimeout, true);
                }

                _startStreamerToken = null;

                // A start that returns without reaching Connected is reported as Unauthorized.
                if (hub.State.ToConnectionState() != ConnectionState.Connected)
                    return new RestResponse(HttpStatusCode.Unauthorized, false);

                //verify connection Available with simple call to the endpoint
                JObject logonResult = null;
                try
                {
                    logonResult = await VerifyConnectionAsync().ConfigureAwait(false);

                    var statusCode = logonResult.SelectIntToken("LoginResult");
                    var reason = logonResult.SelectJObjectToken("FailedReason");

                    // Any LoginResult other than 200 returns Unauthorized with the FailedReason
                    // text. Exceptions, including from that text, fall to the catch below.
                    if (statusCode != (int)HttpStatusCode.OK)
                        return new RestResponse(HttpStatusCode.Unauthorized, false, reason.ToString());
                }
                catch (Exception)
                {
                    return new RestResponse(HttpStatusCode.Unauthorized, false);
                }

                return new RestResponse(HttpStatusCode.OK, false);
            }).ConfigureAwait(false);

            // OnConnectionTask runs after the queued job has finished, and without the
            // cancellation token.
            if (response.StatusCode == HttpStatusCode.OK)
                await _parent.OnConnectionTask().ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Unsubscribes first, so the hub's own stop transition is not reported through the state
        /// handler. Nulling the proxy makes later invokes return at once without sending. Stop and
        /// Dispose failures are ignored so the field is still cleared.
        /// </summary>
        protected override Task StopStreamerInternalImplAsync()
        {
            if (_directoryHub != null)
            {
                _directoryHub.StateChanged -= DirectoryRestHub_StateChanged;

                if (_startStreamerToken != null)
                {
                    _startStreamerToken.Cancel();
                    _startStreamerToken = null;
                }

                _entitiesStreamHubProxy = null;

                try
                {
                    _directoryHub.Stop(new TimeSpan(3000));
                }
                catch (Exception)
                {
                    //ignore
                }
                try
                {
                    _directoryHub.Dispose();
                }
                catch (Exception)
                {
                    //ignore
                }

                _directoryHub = null;
            }
            return Task.CompletedTask;
        }

        protected override Task<T> InvokeOnStreamerAsync<T>(string method, params object[] args)
        {
            // Sends only while a proxy exists and the hub is Connected; otherwise it returns
            // default(T) without contacting the server.
            if (_entitiesStreamHubProxy != null && _directoryHub.State.ToConnectionState() == ConnectionState.Connected)
            {
                // Stats are estimates: the method name length, plus each string argument's length,
                // plus 4 per int; other argument types add nothing. Example: ("Foo", "abc", 7,
                // true) adds 3 + 3 + 4 = 10.
                _parent.Stats.AddSendByte(method.Length);

                foreach (var p in args)
                {
                    if (p is string)
                        _parent.Stats.AddSendByte(((string)p).Length);
                    if (p is int)
                        _parent.Stats.AddSendByte(4); // sizeof int
                }

                // Only this generic overload bounds the call with MaxStreamerCallDelay.
                return _entitiesStreamHubProxy.Invoke<T>(method, args).WithTimeout(MaxStreamerCallDelay);
            }

            return Task.FromResult<T>(default(T));
        }

        protected override Task InvokeOnStreamerAsync(string method, params object[] args)
        {
            // Same conditions and stats as the generic overload. When not connected, a completed
            // task is returned instead of sending.
            if (_entitiesStreamHubProxy != null && _directoryHub.State.ToConnectionState() == ConnectionState.Connected)
            {
                _parent.Stats.AddSendByte(method.Length);

                foreach (var p in args)
                {
                    if (p is string)
                        _parent.Stats.AddSendByte(((string)p).Length);
                    if (p is int)
                        _parent.Stats.AddSendByte(4); // sizeof int
                }

                return _entitiesStreamHubProxy.Invoke(method, args);
            }

            return Task.CompletedTask;
        }
    }
}
