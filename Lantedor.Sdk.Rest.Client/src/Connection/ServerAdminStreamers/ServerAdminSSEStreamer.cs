/*
 * Connects to the server-admin event stream over HTTP server-sent events and turns each event into
 * a call on the base class's update handlers. StartStreamerAsync opens the GET stream, stores the
 * session id from the SessionId header, starts a background reader, then confirms logon through a
 * VerifyConnectionAsync invoke. Commands go back as POST requests to that session's invoke
 * endpoint. The reader splits the text into blocks at blank lines and passes each block to
 * DispatchEvent, which routes it by MsgType and raises UnknownMessageReceived for types it has no
 * case for. _streamResponse is shared by start and the reader, so replacing it ends the older
 * reader without a state report.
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
using Newtonsoft.Json.Linq;
using ConnectionState = Lantedor.Sdk.Rest.Client.Connection.Streamers.StreamerBase.ConnectionState;

namespace Lantedor.Sdk.Rest.Client.Connection.ServerAdminStreamers;

public class ServerAdminSSEStreamer : ServerAdminStreamerBase
{
    /// <summary>
    /// Carries the lowercased MsgType and the Payload object of an event that DispatchEvent has no
    /// case for.
    /// </summary>
    public class UnknownMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
        public JObject Payload { get; set; }

        public UnknownMessageEventArgs(string message, JObject payload)
        {
            Message = message;
            Payload = payload;
        }
    }

    /// <summary>
    /// Taken from the SessionId header of the first successful stream response. While it is null,
    /// both InvokeOnStreamerAsync overloads send nothing.
    /// </summary>
    private string? _streamerId = null;

    public override string? StreamerConnectionId
    {
        get
        {
            return _streamerId;
        }
    }

    /// <summary>
    /// Occurs when an unknown message with a payload is received.
    /// With this generic event, we can:
    /// 1. Do not implement the message parsing in this streamer.
    /// 2. Avoid constant code upgrade at every new message types.
    /// </summary>
    public event EventHandler<UnknownMessageEventArgs>? UnknownMessageReceived = null;

    /// <summary>
    /// Size of each ReadStreamAsync buffer; every read loop uses its own buffer so two loops cannot
    /// overwrite each other's data.
    /// </summary>
    const int BufferSize = 8192;

    /// <summary>
    /// Response of the stream currently being read; an older reader stops when this changes.
    /// </summary>
    HttpResponseMessage? _streamResponse = null;

    public ServerAdminSSEStreamer(IRestConnection parent)
    : base(parent)
    { }

    /// <summary>
    /// Returns OK once the stream is open and LoginResult is 200. A non-200 stream status is
    /// returned as it is. Cancellation from either token gives a cancelled RequestTimeout. A failed
    /// verification gives Unauthorized. Any other request failure is rethrown after Disconnected is
    /// reported.
    /// </summary>
    public override async Task<IRestResponse> StartStreamerAsync(CancellationToken cancelToken)
    {
        _streamerStarted = true;

        // Detaches any earlier stream so its reader ends without reporting a state.
        _streamResponse?.Dispose();
        _streamResponse = null;

        // Cancelling the previous linked source aborts a start that is still running before the
        // new source is linked to the caller's token.
        if (_startStreamerToken is not null)
        {
            _startStreamerToken.Cancel();
            _startStreamerToken.Dispose();
            _startStreamerToken = null;
        }

        _startStreamerToken = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);

        _parent.ConfigureStreamer();

        await OnStateChangedAsync(ConnectionState.Connecting);

        HttpResponseMessage webResponse;
        try
        {
            webResponse = await _parent.ExecuteHttpRequestWithRetryAsync("v2/ServerAdminStream", method: "GET", body: null,
                                       cancelToken: _startStreamerToken.Token, contentType: "text/event-stream").ConfigureAwait(false);


            // The reader is never started for a non-200 response, so Disconnected has to be
            // reported here.
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                await OnStateChangedAsync(ConnectionState.Disconnected);
                return new RestResponse(webResponse.StatusCode);
            }

            // GetValues throws if the header is missing, which lands in the catch below. When
            // several values are present, only the first is used.
            _streamerId = webResponse.Headers.GetValues("SessionId").First();

            await OnStateChangedAsync(ConnectionState.Connected);
        }
        catch (Exception)
        {
            await OnStateChangedAsync(ConnectionState.Disconnected);
            // A cancelled start stops the streamer and returns a result instead of throwing. Any
            // other exception propagates.
            if (_startStreamerToken.IsCancellationRequested || cancelToken.IsCancellationRequested)
            {
                _startStreamerToken = null;
                await StopStreamerAsync();
                return new RestResponse(HttpStatusCode.RequestTimeout, cancelled: true);
            }
            throw;
        }

        // Set before the reader starts so its loop condition matches this response. The reader is
        // not awaited, and the start goes on to verification while it runs.
        _streamResponse = webResponse;
        Task.Run(() => ReadStreamAsync(webResponse)).FireAndForget();

        try
        {
            // Verify successful connection with an invoke
            JObject logonResult = await VerifyConnectionAsync().ConfigureAwait(false);

            // SelectIntToken yields a nullable value, so a missing LoginResult compares unequal to
            // 200 and is treated as a failed logon.
            var statusCode = logonResult.SelectIntToken("LoginResult");
            if (statusCode != 200)
            {
                await StopStreamerAsync();
                return new RestResponse(HttpStatusCode.Unauthorized);
            }
        }
        catch (Exception)
        {
            await StopStreamerAsync();
            return new RestResponse(HttpStatusCode.Unauthorized);
        }
        return new RestResponse(HttpStatusCode.OK, false);
    }

    /// <summary>
    /// A failed "Disconnect" invoke is ignored so that the pending start token is still cancelled.
    /// </summary>
    protected override async Task StopStreamerInternalImplAsync()
    {
        try
        {
            await InvokeOnStreamerAsync("Disconnect").ConfigureAwait(false);
        }
        catch (Exception)
        {
        }

        if (_startStreamerToken is not null)
        {
            _startStreamerToken.Cancel();
            _startStreamerToken = null;
        }
    }

    /// <summary>
    /// Sends a body of the form {"Method":"Disconnect","Params":[]} for
    /// InvokeOnStreamerAsync("Disconnect"). A non-OK status throws. With no session id it returns
    /// default(T) without any request.
    /// </summary>
    protected override async Task<T> InvokeOnStreamerAsync<T>(string method, params object?[] args)
    {
        if (_streamerId is not null)
        {
            var payload = new JObject();
            payload.Add("Method", method);
            payload.Add("Params", JArray.FromObject(args));

            var response = await _parent.ExecuteRequestAsync($"v2/ServerAdminStream/{_streamerId}/invoke", verb: "POST", body: payload.ToString());

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"InvokeOnStreamerAsync failed with {response.StatusCode}");
            }
            return response.Get<T>();
        }
        return default;
    }

    /// <summary>
    /// Same request as the generic overload, with any response body ignored.
    /// </summary>
    protected override async Task InvokeOnStreamerAsync(string method, params object?[] args)
    {
        if (_streamerId is not null)
        {
            var payload = new JObject();
            payload.Add("Method", method);
            payload.Add("Params", JArray.FromObject(args));

            var response = await _parent.ExecuteRequestAsync($"v2/ServerAdminStream/{_streamerId}/invoke", verb: "POST", body: payload.ToString());

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"InvokeOnStreamerAsync failed with {response.StatusCode}");
            }
            return;
        }
        return;
    }

    /// <summary>
    /// Runs on its own buffer and reader for one response. When a read fails, or the
    /// WithTimeout(15000) wrapper raises, the catch reports Disconnected, but only if this response
    /// is still the current one.
    /// </summary>
    private async Task ReadStreamAsync(HttpResponseMessage response)
    {
        try
        {
            char[] buffer = new char[BufferSize];
            using (var stream = await response.Content.ReadAsStreamAsync())
            using (var streamReader = new StreamReader(stream))
            {
                StringBuilder data = new StringBuilder();
                // Kept across reads, so a blank-line boundary split between two buffers is still
                // found.
                char previous = '\0';

                // Runs until the streamer is flagged as stopped, a newer stream replaces this one
                // or the stream ends.
                while (_streamerStarted && _streamResponse == response)
                {
                    int charsRead = await streamReader.ReadAsync(buffer, 0, buffer.Length).WithTimeout(15000).ConfigureAwait(false);

                    if (charsRead == 0)
                    {
                        // Connection closed.
                        if (_streamResponse == response)
                        {
                            await OnStateChangedAsync(ConnectionState.Disconnected);
                        }
                        break;
                    }

                    for (int i = 0; i < charsRead; i++)
                    {
                        // A block ends only at two consecutive '\n' characters. For
                        // "data:{...}\n\n", the first '\n' stays in the block and the second
                        // dispatches it. A third '\n' in a row dispatches an empty block, which
                        // DispatchEvent ignores.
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
            if (_streamResponse == response)
            {
                await OnStateChangedAsync(ConnectionState.Disconnected);
            }
        }
    }

    /// <summary>
    /// Ignores blocks that do not start with "data:". Replace removes the data: text, and the rest
    /// is parsed as JSON. A parse failure or a missing required field throws into ReadStreamAsync's
    /// catch, which ends that stream.
    /// </summary>
    private void DispatchEvent(string data)
    {
        if (data.StartsWith("data:"))
        {
            data = data.Replace(@"data:", string.Empty);

            var jsonEvent = JObject.Parse(data);
            // Lowercasing makes matching case-insensitive, so "ServiceReady" hits the
            // "serviceready" case.
            var msg = jsonEvent.SelectStringToken("MsgType").ToLowerInvariant();
            var payload = jsonEvent.SelectJObjectToken("Payload")!;

            switch (msg)
            {
                // Keep-alive and connection-id events carry nothing to forward.
                case "idle":
                case "connectionid":
                    break;
                case "serviceready":
                {
                    // .Value throws if the field is absent, which ends the reader as described for
                    // DispatchEvent.
                    var ready = payload.SelectBoolToken("ready").Value;
                    Streamer_ServiceReadyUpdated(ready);
                    break;
                }
                case "directorystarted":
                {
                    var started = payload.SelectBoolToken("started").Value;
                    Streamer_DirectoryStartedUpdated(started);
                    break;
                }
                case "directoryready":
                {
                    var ready = payload.SelectBoolToken("ready").Value;
                    Streamer_DirectoryReadyUpdated(ready);
                    break;
                }
                case "serveravailabilitystate":
                {
                    var state = payload.SelectStringToken("State");
                    Streamer_ServerAvailabilityStateUpdated(state);
                    break;
                }
                case "licensechanged":
                {
                    Streamer_LicenseChanged();
                    break;
                }
                case "dynamicencryptionbackuprestoreconfiguration":
                {
                    var configuration = payload.SelectJObjectToken("Configuration");
                    Streamer_dynamicEncryptionBackupRestoreConfigurationUpdated(configuration);
                    break;
                }
                case "dynamicencryptionbackuprestorestate":
                {
                    var state = payload.SelectJObjectToken("State");
                    Streamer_dynamicEncryptionBackupRestoreStateUpdated(state);
                    break;
                }
                case "datarotationstate":
                {
                    var state = payload.SelectJObjectToken("State");
                    Streamer_dataRotationStateUpdated(state);
                    break;
                }
                case "directorydatabaseupdated":
                {
                    var state = payload.SelectJObjectToken("State");
                    Streamer_DirectoryDatabaseUpdated(state);
                    break;
                }
                case "databaseoperationprogress":
                {
                    // All four non-string fields are required. Message and details may come
                    // through as null.
                    var id = payload.SelectGuidToken("Id").Value;
                    var progress = payload.SelectIntToken("progress").Value;
                    var completed = payload.SelectBoolToken("completed").Value;
                    var success = payload.SelectBoolToken("success").Value;
                    var message = payload.SelectStringToken("message");
                    var details = payload.SelectStringToken("details");
                    Streamer_DatabaseOperationProgress(id, progress, completed, success, message, details);
                    break;
                }
                case "databaseupgradeprogress":
                {
                    var id = payload.SelectGuidToken("Id").Value;
                    var title = payload.SelectStringToken("title");
                    var state = payload.SelectStringToken("state");
                    var progress = payload.SelectIntToken("progress").Value;
                    var message = payload.SelectStringToken("message");
                    Streamer_DatabaseUpgradeProgress(id, title, state, progress, message);
                    break;
                }
                case "databaseupgradecompleted":
                {
                    var id = payload.SelectGuidToken("Id").Value;
                    var success = payload.SelectBoolToken("success").Value;
                    var message = payload.SelectStringToken("message");
                    var details = payload.SelectStringToken("details");
                    Streamer_DatabaseUpgradeCompleted(id, success, message, details);
                    break;
                }
                default:
                    // Generic message received
                    if (UnknownMessageReceived is not null)
                    {
                        // The event is raised on the reader's thread with the lowercased type, so
                        // handlers compare against lowercase names.
                        UnknownMessageReceived(this, new UnknownMessageEventArgs(msg, payload));
                    }
                    break;
            }
        }
    }
}
