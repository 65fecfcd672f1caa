/*
 * Receives the same server-admin updates through an ASP.NET SignalR hub and is marked obsolete in
 * favour of the SSE streamer. StartStreamerAsync builds a new HubConnection carrying the parent's
 * authorization and additional headers, and maps each hub message to the matching Streamer_ method
 * of the base class. It then starts the connection with the parent's certificate callback, checks
 * the resulting state and verifies logon with an invoke. Hub state changes are forwarded through
 * OnStateChangedAsync. Invokes go out only while the hub is connected; otherwise they complete
 * with a default result.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection.Streamers;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using ConnectionState = Lantedor.Sdk.Rest.Client.Connection.Streamers.StreamerBase.ConnectionState;

namespace Lantedor.Sdk.Rest.Client.Connection.ServerAdminStreamers;

[Obsolete("ServerAdminSignalRStreamer is deprecated, please use ServerAdminSSEStreamer instead.")]
public class ServerAdminSignalRStreamer : ServerAdminStreamerBase
{
    protected HubConnection? _directoryHub = null;
    protected IHubProxy? _serverAdminHubProxy = null;

    public override string? StreamerConnectionId
    {
        get
        {
            if (_directoryHub is not null)
                return _directoryHub.ConnectionId;
            return null;
        }
    }

    /// <summary>
    /// Only updates a live hub. With no hub, the value is dropped, and the next start reads the
    /// header from the parent instead.
    /// </summary>
    public override string AuthorizationHeader
    {
        set
        {
            if (_directoryHub is not null)
            {
                _directoryHub.Headers["Authorization"] = value;
            }
        }
    }

    /// <summary>
    /// Gets the presence streamer connection.
    /// Can be null at any time and should be established again after being closed (Oppened and Closed events).
    /// </summary>
    /// <seealso cref="HubConnection">ServerAdminSignalRStreamer.HubConnection</seealso>
    public HubConnection? HubConnection
    {
        get { return _directoryHub; }
    }

    /// <summary>
    /// Gets the presence streamer proxy.
    /// Can be null at any time and should be established again after being closed (Oppened and Closed events).
    /// </summary>
    /// <seealso cref="HubProxy">ServerAdminSignalRStreamer.HubProxy</seealso>
    public IHubProxy? HubProxy
    {
        get { return _serverAdminHubProxy; }
    }

    public ServerAdminSignalRStreamer(IRestConnection parent)
        : base(parent)
    { }

    /// <summary>
    /// Wrapped in a catch-all because this async void handler is called by SignalR, and nothing it
    /// throws can be awaited.
    /// </summary>
    private async void DirectoryRestHub_StateChanged(StateChange state)
    {
        try
        {
            await OnStateChangedAsync(state.NewState.ToConnectionState()).ConfigureAwait(false);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// The result depends on how the start ends. A 401 HttpClientException gives Unauthorized.
    /// Other start failures give RequestTimeout. Cancellation gives a cancelled RequestTimeout. A
    /// hub that is not connected, or a LoginResult other than 200, gives Unauthorized. Otherwise
    /// the result is OK.
    /// </summary>
    public override async Task<IRestResponse> StartStreamerAsync(CancellationToken cancelToken)
    {
        _streamerStarted = true;

        if (_startStreamerToken is not null)
        {
            _startStreamerToken.Cancel();
            _startStreamerToken.Dispose();
            _startStreamerToken = null;
        }

        _startStreamerToken = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);

        _directoryHub = new HubConnection(_parent.RestServerUrl);
        _directoryHub.Headers["Authorization"] = _parent.AuthorizationHeader;
        foreach (var header in _parent.AdditionalHeaders.Values)
        {
            _directoryHub.Headers.Add(header.Key, header.Value);
        }
        _directoryHub.StateChanged += DirectoryRestHub_StateChanged;

        // Handlers are registered before Start, so messages that arrive right after connecting
        // reach the Streamer_ methods.
        _serverAdminHubProxy = _directoryHub.CreateHubProxy("ServerAdminHub");

        // Register events for the HubProxy
        _serverAdminHubProxy.On<bool>("DirectoryStartedUpdated", (started) => {Streamer_DirectoryStartedUpdated(started); });
        _serverAdminHubProxy.On<bool>("DirectoryReadyUpdated", (ready) => { Streamer_DirectoryReadyUpdated(ready); });
        _serverAdminHubProxy.On<JObject>("DirectoryDatabaseUpdated", (status) => { Streamer_DirectoryDatabaseUpdated(status); });
        _serverAdminHubProxy.On<Guid, int, bool, bool, string, string>("DatabaseOperationProgress", (id, progress, completed, success, msg, details) => { Streamer_DatabaseOperationProgress(id, progress, completed, success, msg, details); });
        _serverAdminHubProxy.On<Guid, string, string, int, string>("DatabaseUpgradeProgress", (id, title, state, progress, message) => { Streamer_DatabaseUpgradeProgress(id, title, state, progress, message); });
        _serverAdminHubProxy.On<Guid, bool, string, string>("DatabaseUpgradeCompleted", (id, success, msg, details) => { Streamer_DatabaseUpgradeCompleted(id, success, msg, details); });
        _serverAdminHubProxy.On<string>("ServerAvailabilityStateUpdated", (state) => { Streamer_ServerAvailabilityStateUpdated(state); });
        _serverAdminHubProxy.On<JObject>("DynamicEncryptionBackupRestoreConfigurationUpdated", (status) => { Streamer_dynamicEncryptionBackupRestoreConfigurationUpdated(status); });
        _serverAdminHubProxy.On<JObject>("DynamicEncryptionBackupRestoreStateUpdated", (status) => { Streamer_dynamicEncryptionBackupRestoreStateUpdated(status); });
        _serverAdminHubProxy.On<JObject>("DataRotationStateUpdated", (status) => { Streamer_dataRotationStateUpdated(status); });
        _serverAdminHubProxy.On<bool>("ServiceReadyUpdated", (ready) => { Streamer_ServiceReadyUpdated(ready); });
        _serverAdminHubProxy.On("LicenseChanged", () => { Streamer_LicenseChanged(); });

        // A local reference keeps the rest of the start working on this connection even if a stop
        // sets _directoryHub to null meanwhile.
        var hub = _directoryHub;
        try
        {
            // Each server certificate is checked by the parent's callback along with the server
            // URL. WithCancellation lets the start token end the wait.
            await hub.Start(new SignalRHttpClient((sender, certificate, chain, sslPolicyErrors) => {
                                                      return _parent.CertificateValidationCallback(_parent.RestServerUrl,
                                                                                                   new CertificateValidationData(certificate, chain, sslPolicyErrors));
                                                  })
                           ).WithCancellation(_startStreamerToken.Token)
                            .ConfigureAwait(false);

        }
        catch (HttpClientException hce)
        {
            _startStreamerToken = null;
            if (hce.Response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return new RestResponse(HttpStatusCode.Unauthorized);
            }
            return new RestResponse(HttpStatusCode.RequestTimeout);
        }
        catch (Exception)
        {
            // Timeout exception should be captured by the given tasks
            _startStreamerToken = null;
            return new RestResponse(HttpStatusCode.RequestTimeout);
        }

        // A cancellation that arrives after Start has completed is still reported as cancelled.
        if (_startStreamerToken.IsCancellationRequested || cancelToken.IsCancellationRequested)
        {
            _startStreamerToken = null;
            return new RestResponse(HttpStatusCode.RequestTimeout, cancelled: true);
        }

        _startStreamerToken = null;

        // Start can complete without reaching Connected, and that case is reported as
        // Unauthorized.
        if (hub.State.ToConnectionState() != ConnectionState.Connected)
        {
            return new RestResponse(HttpStatusCode.Unauthorized);
        }

        try
        {
            // Verify successful connection with an invoke
            JObject logonResult = await VerifyConnectionAsync().ConfigureAwait(false);

            var statusCode = logonResult.SelectIntToken("LoginResult");
            if (statusCode != 200)
            {
                return new RestResponse(HttpStatusCode.Unauthorized);
            }
        }
        catch (Exception)
        {
            return new RestResponse(HttpStatusCode.Unauthorized);
        }
        return new RestResponse(HttpStatusCode.OK, false);
    }

    /// <summary>
    /// The state handler is removed first, so shutdown transitions are not reported. The proxy is
    /// cleared so later invokes become no-ops. Failures in Stop and Dispose are ignored so that
    /// _directoryHub is always cleared.
    /// </summary>
    protected override Task StopStreamerInternalImplAsync()
    {
        if (_directoryHub is not null)
        {
            _directoryHub.StateChanged -= DirectoryRestHub_StateChanged;

            if (_startStreamerToken is not null)
            {
                _startStreamerToken.Cancel();
                _startStreamerToken = null;
            }
             _serverAdminHubProxy = null;
            try
            {
                _directoryHub.Stop(new TimeSpan(3000));
            }
            catch (Exception)
            {
            }

            try
            {
                _directoryHub.Dispose();
            }
            catch (Exception) { }
            _directoryHub = null;
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// The result is limited by MaxStreamerCallDelay through WithTimeout. When the proxy is missing
    /// or the hub is not connected, it returns default(T) without calling the hub.
    /// </summary>
    protected override Task<T> InvokeOnStreamerAsync<T>(string method, params object?[] args)
    {
        if (_serverAdminHubProxy is not null && _directoryHub?.State.ToConnectionState() == ConnectionState.Connected)
        {
            return _serverAdminHubProxy.Invoke<T>(method, args).WithTimeout(MaxStreamerCallDelay);
        }
        return Task.FromResult<T?>(default);
    }

    /// <summary>
    /// Unlike the generic overload, this call has no timeout applied and returns the hub's task
    /// directly.
    /// </summary>
    protected override Task InvokeOnStreamerAsync(string method, params object?[] args)
    {
        if (_serverAdminHubProxy is not null && _directoryHub?.State.ToConnectionState() == ConnectionState.Connected)
        {
            return _serverAdminHubProxy.Invoke(method, args);
        }
        return Task.CompletedTask;
    }
}
