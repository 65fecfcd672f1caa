/*
 * Keeps a live entity stream over Server-Sent Events: a long-lived GET delivers incoming messages,
 * and each outgoing command is a separate POST. StartStreamerAsync opens the stream and stores the
 * SessionId header as the connection id. It then hands the response to a background
 * ReadStreamAsync loop and checks the logon. The read loop splits the text into events at blank
 * lines, and DispatchEvent turns each JSON message into a call to a base-class handler or into
 * UnknownMessageReceived. _readResponse marks which read loop is current, so a restart silences
 * the older loop. Commands sent before a session id exists are skipped.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Connection.Streamers
{
    /// <summary>
    /// Streamer class using the Server-Sent Event protocol targeting REST services 
    /// defining the v2 rest api or newer. Communication is based of a long poll http
    /// request for incoming messages, and regular http requests for outgoing commands.
    /// </summary>
    public class SSEStreamer : StreamerBase
    {
        /// <summary>
        /// Carries the lowercased MsgType and the Payload object of a message whose type
        /// DispatchEvent has no case for.
        /// </summary>
        public class UnknownMessageEventArgs : EventArgs
        {
            public string Message { get; set; }
            public JObject Payload { get; set; }
            public UnknownMessageEventArgs(string message, JObject payload)
            {
                this.Message = message;
                this.Payload = payload;
            }
        }

        /// <summary>
        /// Filled from the SessionId response header on each successful connect. While it is null,
        /// both InvokeOnStreamerAsync overloads return without sending anything.
        /// </summary>
        private string _streamerId = null;
        /// <summary>
        /// Size of each reader task's buffer; every read loop uses its own buffer so two loops cannot
        /// overwrite each other's characters.
        /// </summary>
        private const int BufferSize = 8192;
        /// <summary>
        /// Response whose stream the current read loop consumes; older loops end when it changes.
        /// </summary>
        private volatile HttpResponseMessage _readResponse;

        public override string StreamerConnectionId { get { return _streamerId; } }

        /// <summary>
        /// Raised from DispatchEvent on the background reading task, not on the caller's thread.
        /// </summary>
        public event EventHandler<UnknownMessageEventArgs> UnknownMessageReceived;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SSEStreamer(RestConnection parent) : base(parent)
        {
        }

        /// <summary>
        /// Result mapping: a non-OK stream response returns that status with a false flag.
        /// Cancellation returns RequestTimeout with a true flag. A failed or throwing logon check
        /// returns Unauthorized after stopping the streamer. A non-cancellation failure of the
        /// stream request is rethrown. Only full success runs OnConnectionTask and returns OK.
        /// </summary>
        public override async Task<IRestResponse> StartStreamerAsync(CancellationToken cancelToken)
        {
            _streamerStarted = true;
            // Detaches any earlier read loop so it ends without reporting a state.
            _readResponse = null;

            // Cancels an earlier start that may still be running. The new source is linked to the
            // caller's token, so either the caller or StopStreamerInternalImplAsync can cancel
            // this start.
            if (_startStreamerToken != null)
            {
                _startStreamerToken.Cancel();
                _startStreamerToken.Dispose();
                _startStreamerToken = null;
            }

            _startStreamerToken = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);

            var internalToken = _startStreamerToken.Token;

            _parent.ConfigureStreamer();

            await OnStateChangedAsync(ConnectionState.Connecting);

            HttpResponseMessage webResponse = null;

            try
            {
                // The request runs under the internal token, so a stop or a newer start also
                // aborts the retries.
                webResponse = await _parent.ExecuteHttpRequestWithRetryAsync("v2/EntitiesStream?sse=true", "GET", null, modifyRequest: null, internalToken, "text/event-stream").ConfigureAwait(false);

                // On a rejected stream the response is never given to a reader, and the caller
                // gets the server's status code.
                if (webResponse.StatusCode != HttpStatusCode.OK)
                {
                    await OnStateChangedAsync(ConnectionState.Disconnected);

                    return new RestResponse(webResponse.StatusCode, false);
                }

                if (internalToken.IsCancellationRequested)
                    return new RestResponse(HttpStatusCode.RequestTimeout, true);

                // GetValues throws when the header is absent. The catch below then reports
                // Disconnected and rethrows, unless the start was cancelled.
                _streamerId = webResponse.Headers.GetValues("SessionId").First();

                await OnStateChangedAsync(ConnectionState.Connected);
            }
            catch (Exception)
            {
                // Disconnected is reported before checking for cancellation. Only a cancelled
                // start is turned into a RequestTimeout result; any other exception leaves this
                // method.
                await OnStateChangedAsync(ConnectionState.Disconnected);

                if (internalToken.IsCancellationRequested)
                {
                    await StopStreamerAsync();

                    return new RestResponse(HttpStatusCode.RequestTimeout, true);
                }

                throw;
            }

            // This must be assigned before the loop starts, because the loop runs only while
            // _readResponse equals its own response. If it were assigned after, the new loop could
            // see a mismatch and exit at once.
            _readResponse = webResponse;
            // Task.Run gets the internal token, so if the start is already cancelled, the read
            // loop is never started.
            Task.Run(() => ReadStreamAsync(webResponse), internalToken).FireAndForget();

            try
            {
                // The read loop is already consuming the stream when the logon check runs.
                JObject logonResult = await VerifyConnectionAsync().ConfigureAwait(false);

                if (internalToken.IsCancellationRequested)
                {
                    await StopStreamerAsync();

                    return new RestResponse(HttpStatusCode.RequestTimeout, true);
                }

                var statusCode = logonResult.SelectIntToken("LoginResult");
                var reason = logonResult.SelectJObjectToken("FailedReason");

                // Any LoginResult other than 200 stops the streamer and returns Unauthorized, with
                // the FailedReason text or an empty string.
                if (statusCode != (int)HttpStatusCode.OK)
                {
                    await StopStreamerAsync();

                    return new RestResponse(HttpStatusCode.Unauthorized, false, reason != null ? reason.ToString() : "");
                }
            }
            catch (Exception)
            {
                // Any exception while checking the logon, including from the token readers, is
                // reported as Unauthorized with no reason.
                await StopStreamerAsync();

                return new RestResponse(HttpStatusCode.Unauthorized, false);
            }

            await _parent.OnConnectionTask(internalToken).ConfigureAwait(false);

            return new RestResponse(HttpStatusCode.OK, false);
        }

        /// <summary>
        /// Sends Disconnect as a best-effort command, ignoring any failure; it sends nothing when
        /// no session id exists. Then it cancels a start still in progress. The token source is
        /// dropped without being disposed.
        /// </summary>
        protected override async Task StopStreamerInternalImplAsync()
        {
            try
            {
                await InvokeOnStreamerAsync("Disconnect").ConfigureAwait(false);
            }
            catch (Exception)
            {
                //ignore
            }

            if (_startStreamerToken != null)
            {
                _startStreamerToken.Cancel();
                _startStreamerToken = null;
            }
        }

        /// <summary>
        /// Posts a JSON body to the session's invoke endpoint; for example, ("Foo", 1, "x") posts
        /// {"Method":"Foo","Params":[1,"x"]}. A non-OK status throws. Otherwise the response is
        /// converted to T. Without a session id it returns default(T).
        /// </summary>
        protected override async Task<T> InvokeOnStreamerAsync<T>(string method, params object[] args)
        {
            if (_streamerId != null)
            {
                JObject payload = new JObject();
                payload.Add("Method", method);
                payload.Add("Params", JArray.FromObject(args));

                var response = await _parent.ExecuteRequestAsync("v2/EntitiesStream/" + _streamerId + "/invoke", "POST", body: payload.ToString());

                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception($"InvokeOnStreamerAsync failed with {response.StatusCode}");

                return response.Get<T>();
            }

            return default(T);
        }

        /// <summary>
        /// Same request as the generic overload, but a successful response's body is discarded.
        /// </summary>
        protected override async Task InvokeOnStreamerAsync(string method, params object[] args)
        {
            if (_streamerId != null)
            {
                JObject payload = new JObject();
                payload.Add("Method", method);
                payload.Add("Params", JArray.FromObject(args));

                var response = await _parent.ExecuteRequestAsync("v2/EntitiesStream/" + _streamerId + "/invoke", "POST", body: payload.ToString());

                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception($"InvokeOnStreamerAsync failed with {response.StatusCode}");
            }
        }

        /// <summary>
        /// Reads characters in BufferSize chunks and builds SSE events in a StringBuilder. The loop
        /// ends when the streamer stops, when a newer start replaces _readResponse, at end of
        /// stream, or on any exception, including from the WithTimeout(15000) wrapper. Only the
        /// current loop reports Disconnected.
        /// </summary>
        private async Task ReadStreamAsync(HttpResponseMessage response)
        {
            try
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                {
                    var data = new StringBuilder();
                    var buffer = new char[BufferSize];
                    // Starting with '\0' means the first character read can never complete a
                    // blank-line pair.
                    var previous = '\0';
                    while (_streamerStarted && _readResponse == response)
                    {
                        // The count is in characters, not bytes, since StreamReader has already
                        // decoded the stream.
                        var bytesRead = await streamReader.ReadAsync(buffer, 0, buffer.Length).WithTimeout(15000).ConfigureAwait(false);
                        if (bytesRead == 0)
                        {
                            if (_readResponse == response)
                                await OnStateChangedAsync(ConnectionState.Disconnected);
                            break;
                        }

                        // Example: the input "data:{...}\n\n" appends the first '\n'. The second
                        // '\n' dispatches "data:{...}\n" and clears the builder. A third '\n'
                        // would dispatch an empty string, because previous stays '\n';
                        // DispatchEvent ignores that empty string.
                        for (int i = 0; i < bytesRead; i++)
                        {
                            // A blank line (two consecutive newlines) ends an SSE event; the check
                            // compares with the previous character, which carries over between
                            // reads, so a pair split across two reads is also detected.
                            if (buffer[i] == '\n' && previous == '\n')
                            {
                                DispatchEvent(data.ToString());
                                data.Length = 0;
                            }
                            else
                            {
                                data.Append(buffer[i]);
                            }
                            previous = buffer[i];
                        }
                    }
                }
            }
            catch (Exception)
            {
                // When a newer loop has taken over, this loop's failure is swallowed silently.
                if (_readResponse == response)
                    await OnStateChangedAsync(ConnectionState.Disconnected);
            }
        }

        /// <summary>
        /// Text not starting with "data:" is ignored. Every "data:" occurrence is removed, so an
        /// event with several data lines becomes one JSON text joined by newlines.
        /// </summary>
        private void DispatchEvent(string data)
        {
            if (data.StartsWith("data:"))
            {
                data = data.Replace("data:", string.Empty);

                JObject parsedContent;
                string msgType;
                JObject payload;

                // Any failure while parsing the JSON or reading MsgType or Payload drops the event
                // without telling anyone.
                try
                {
                    parsedContent = JObject.Parse(data);
                    msgType = parsedContent.SelectStringToken("MsgType").ToLowerInvariant();
                    payload = parsedContent.SelectJObjectToken("Payload");
                }
                catch (Exception)
                {
                    //ignore
                    return;
                }

                // MsgType is lowercased before matching, so "EntityInvalidated" reaches the
                // "entityinvalidated" case.
                switch (msgType)
                {
                    case "idle":
                    case "connectionid":
                        break;

                    case "entityinvalidated":

                        // Exceptions from here on are outside the parse try. They propagate into
                        // ReadStreamAsync, whose catch ends the read loop.
                        Guid id = payload.SelectGuidToken("Id").Value;
                        string entityType = payload.SelectStringToken("EntityType");
                        // Validflags is read as a long and cast to uint. In an unchecked context,
                        // only the low 32 bits are kept.
                        uint flags = (uint)payload.SelectLongToken("Validflags").Value;

                        Entity_Invalidated(id, entityType, flags);

                        break;

                    case "entityremoved":

                        // All case sections share one switch scope, so id and entityType declared
                        // above are reused here.
                        id = payload.SelectGuidToken("Id").Value;
                        entityType = payload.SelectStringToken("EntityType");

                        Entity_Removed(id, entityType);

                        break;

                    case "entityadded":

                        id = payload.SelectGuidToken("Id").Value;
                        entityType = payload.SelectStringToken("EntityType");

                        Entity_Added(id, entityType);

                        break;

                    case "eventreceived":

                        Entity_EventReceived(payload.ToString());

                        break;

                    case "queryreceived":
                        Report_QueryReceived(payload.ToString());
                        break;

                    case "requestreceived":

                        Guid requestId = payload.SelectGuidToken("Id").Value;
                        string request = payload.SelectStringToken("Request");
                        Guid sourceUser = payload.SelectGuidToken("SourceUser").Value;
                        Guid sourceApplication = payload.SelectGuidToken("SourceApplication").Value;

                        // The Request field holds JSON text, which is parsed a second time into an
                        // object.
                        Request_Received(requestId, JObject.Parse(request), sourceUser, sourceApplication);

                        break;

                    case "consolecommandrequestreceived":

                        Guid commandRequestId = payload.SelectGuidToken("Id").Value;
                        string groupName = payload.SelectStringToken("GroupName");
                        string methodName = payload.SelectStringToken("MethodName");
                        string param1 = payload.SelectStringToken("Param1");
                        string param2 = payload.SelectStringToken("Param2");
                        string param3 = payload.SelectStringToken("Param3");

                        Request_ConsoleCommandReceived(commandRequestId, groupName, methodName, param1, param2, param3);

                        break;

                    default:
                        // issue in unknown event must not close the connection but notify a subscriber 
                        if (UnknownMessageReceived != null)
                        {
                            // Subscribers receive the lowercased type name, not the original
                            // spelling.
                            UnknownMessageReceived(this, new UnknownMessageEventArgs(msgType, payload));
                        }
                        break;
                }
            }
        }
    }
}
