/*
 * Keeps a server-sent-event stream to the Sipelia server open through a connection watchdog and
 * re-raises each received event as MessageReceived. The constructor subscribes to role
 * disconnection and token-applied notifications, then creates and starts the watchdog around a
 * delegate that opens the stream. A new token restarts the watchdog and a disconnection stops it.
 * The stream is requested indirectly: a GET for /SSE on the role is serialized as JSON and posted
 * to the base URI's executeapirequest endpoint. Dispose disposes the watchdog and removes both
 * subscriptions.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.API;

/// <summary>
/// Listen to a Server-Sent Events from the Sipelia Server.
/// </summary>
internal sealed class SipeliaServerSentEventListener : ISipeliaServerSentEventListener, IDisposable
{
    /// <summary>
    /// Path of the inner request; it travels inside the JSON body rather than being appended to the
    /// base URI.
    /// </summary>
    private const string ENDPOINT = "/SSE";
    private const string CONTENT_TYPE = "text/event-stream";

    private readonly IRestConnectionDetailsProvider _restConnectionDetailsProvider;
    private readonly IRoleConnectionStateService _roleConnectionStateService;
    private readonly IServerSentEventReceiver _serverSentEventReceiver;
    private readonly IConnectionWatchdog _connectionWatchdog;
    private readonly ILogger<SipeliaServerSentEventListener> _logger;
    /// <summary>
    /// Together with _clientId, copied once from the connection details, so later changes to those
    /// details are not seen.
    /// </summary>
    private readonly Guid _roleId;
    private readonly Guid _clientId;

    /// <inheritdoc/>
    public event EventHandler<ServerSentEvent?>? MessageReceived;

    /// <summary>
    /// Constructor.
    /// </summary>
    public SipeliaServerSentEventListener(
        IServerSentEventReceiver serverSentEventReceiver,
        IRestConnectionDetailsProvider restConnectionDetailsProvider,
        IRoleConnectionStateService roleConnectionStateService,
        IConnectionWatchdogFactory connectionWatchdogFactory,
        ILogger<SipeliaServerSentEventListener> logger,
        SipeliaConnectionDetails connectionDetails)
    {
        _restConnectionDetailsProvider = restConnectionDetailsProvider;
        _roleConnectionStateService = roleConnectionStateService;

        _clientId = connectionDetails.ClientId;
        _roleId = connectionDetails.RoleId;

        _serverSentEventReceiver = serverSentEventReceiver;
        _logger = logger;

        Subscribe();

        // The watchdog is created and started after every field its delegate reads has been
        // assigned.
        _connectionWatchdog = CreateWatchdog(connectionWatchdogFactory);
        _connectionWatchdog.Start();
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        _connectionWatchdog.Dispose();
        Unsubscribe();
    }

    private void Subscribe()
    {
        _roleConnectionStateService.Disconnected += OnDisconnected;
        _restConnectionDetailsProvider.TokenApplied += OnTokenApplied;
    }

    private void Unsubscribe()
    {
        _roleConnectionStateService.Disconnected -= OnDisconnected;
        _restConnectionDetailsProvider.TokenApplied -= OnTokenApplied;
    }

    private IConnectionWatchdog CreateWatchdog(IConnectionWatchdogFactory connectionWatchdogFactory)
    {
        // The delegate handed to the watchdog opens the stream and reports how the attempt ended
        // as a ServerSentEventReceiverResult instead of throwing.
        return connectionWatchdogFactory.Create(async (cancellationToken) =>
        {
            _logger.LogDebug("Starting the Sipelia SSE connection");

            var request = new RoleManager.ExecuteRequest()
            {
                RoleId = _roleId,
                Url = ENDPOINT,
                Method = HttpVerbs.Get.ToString(),
                ContentType = CONTENT_TYPE,
            };

            // The token is read from the provider on each attempt. With no token it reports
            // FailedLogin without any network call; a later TokenApplied restarts the watchdog.
            if (string.IsNullOrEmpty(_restConnectionDetailsProvider.AuthorizationToken))
            {
                return ServerSentEventReceiverResult.FailedLogin;
            }

            // Both headers belong to the inner request and are serialized into the posted body.
            request.Headers.Add("Authorization", "Bearer " + _restConnectionDetailsProvider.AuthorizationToken);

            // Guid.Empty means no client id, so the ClientId header is left out.
            if (_clientId != Guid.Empty)
            {
                request.Headers.Add("ClientId", _clientId.ToString());
            }

            try
            {
                var uri = _restConnectionDetailsProvider.GetBaseUri() + "/executeapirequest";

                // Awaits until the stream ends. Subscribers to MessageReceived run synchronously
                // inside this callback before the receiver continues.
                return await _serverSentEventReceiver.ReceiveStreamedEventsAsync(
                    uri: uri,
                    httpVerb: HttpVerbs.Post.ToString(),
                    content: request.ToJson().ToString(),
                    onEventReceivedAsync: (serverSentEvent) =>
                    {
                        OnEventReceived(serverSentEvent);
                        return Task.CompletedTask;
                    },
                    cancellationToken: cancellationToken?.Token);

            }
            catch (OperationCanceledException operationCancelled)
            {
                _logger.LogDebug($"SipeliaServerSentEventListener stream was closed : {operationCancelled}");
                return ServerSentEventReceiverResult.AnExceptionOccured;
            }
            catch (Exception ex)
            {
                _logger.LogError($"SipeliaServerSentEventListener stream crashed : {ex}");
                return ServerSentEventReceiverResult.AnExceptionOccured;
            }
        });
    }

    /// <summary>
    /// Occures when a new token is applied.
    /// </summary>
    private async void OnTokenApplied(object? sender, UserTokenData e)
    {
        try
        {
            _logger.LogDebug("New token applied, restarting SSE connection.");
            // The restart makes the next request carry the new bearer token.
            await _connectionWatchdog.RestartAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured while applying a new token.");
        }
    }

    /// <summary>
    /// Occures when a disconnection happens.
    /// </summary>
    private async void OnDisconnected(object? sender, DisconnectedEventArgs e)
    {
        try
        {
            _logger.LogDebug("Disconnection detected, stopping stream.");
            await _connectionWatchdog.StopAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured while disconnecting the stream ");
        }
    }

    /// <summary>
    /// Occures when a new event is received from Sipelia.
    /// </summary>
    private void OnEventReceived(ServerSentEvent? serverSentEvent)
    {
        // The argument may be null, as passed on from the receiver.
        MessageReceived?.Invoke(this, serverSentEvent);
    }
}
