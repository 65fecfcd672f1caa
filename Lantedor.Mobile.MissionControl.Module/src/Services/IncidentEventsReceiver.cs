/*
 * Keeps a server-sent-events stream of incident events open while the client is logged on and
 * raises IncidentEventReceived for each streamed item that deserializes to an IncidentEvent. The
 * constructor subscribes to logon-state and token events and starts the stream at once if already
 * logged on. Logging on starts the stream, and relogging or logging off stops it by cancelling its
 * token source. The started flag, client id and cancellation source are shared between start, stop
 * and token renewal. Renewal only runs while a stream is marked started and sends that stream's
 * client id.
 */
#nullable enable
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Events;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Services;

internal class IncidentEventsReceiver : IIncidentEventsReceiver
{
    private static readonly string UpdateTokenEndPoint = "v2/WebToken";
    private static readonly string SSETokenEndPoint = "v2/sse";
    private static readonly string GetMethod = HttpMethod.Get.ToString();
    private static readonly string PostMethod = HttpMethod.Post.ToString();

    private const string ContentType = "text/event-stream";
    private readonly ILogger _logger;
    private readonly IWorkspaceSecurityCenterClient _scClient;

    /// <summary>
    /// Set before the first await in StartStreamAsync, so later start calls return early while a
    /// stream is marked open; cleared only by StopStream.
    /// </summary>
    private bool _isStreamStarted;
    private CancellationTokenSource? _cancellationToken;
    private Guid _clientId;

    public event EventHandler<IncidentEvent>? IncidentEventReceived;

    public IncidentEventsReceiver(IWorkspaceSecurityCenterClient scClient, ILogger<IncidentEventsReceiver> logger)
    {
        _scClient = scClient;
        _logger = logger;

        _scClient.LogonStateChanged += OnLogonStateChanged;
        _scClient.TokenApplied += OnTokenApplied;

        if (_scClient.IsLoggedOn)
        {
            StartStreamAsync().FireAndForget();
        }
    }

    private async Task StartStreamAsync()
    {
        // No stream is opened unless RoleManager is the concrete RoleManager type, since its
        // BaseUri builds the request URL.
        if (_isStreamStarted || _scClient.RoleManager is not RoleManager roleManager)
        {
            return;
        }

        _isStreamStarted = true;
        // A fresh id per stream, sent as the ClientId header here and reused by
        // RenewWebTokenAsync.
        _clientId = Guid.NewGuid();
        _cancellationToken = new CancellationTokenSource();

        var request = new RoleManager.ExecuteRequest
        {
            RoleType = new Guid("{9E58371C-45CD-4557-ABDE-3A4FB9BC217C}"),
            Url = SSETokenEndPoint,
            Method = GetMethod,
            ContentType = ContentType,
        };

        request.Headers.Add("Authorization", $"Bearer {_scClient.AuthorizationToken}");
        request.Headers.Add("ClientId", _clientId.ToString());

        try
        {
            // The SSE GET is wrapped in an ExecuteRequest and posted as JSON to the role manager's
            // executeapirequest endpoint.
            var apiRequestUrl = roleManager.BaseUri + "/executeapirequest";
            var requestJson = request.ToJson(false).ToString();
            var token = _cancellationToken.Token;

            // Picks the transport: web requests when the REST connection forces them, HttpClient
            // otherwise.
            if (ShouldUseWebRequests())
            {
                await StreamSSEWithWebRequestsAsync(apiRequestUrl, requestJson, token);
            }
            else
            {
                await StreamSSEWithHttpClientAsync(apiRequestUrl, requestJson, token);
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _logger.LogError(ex, "IncidentEventsReceiver.StartStreamAsync failed.");
        }
    }

    private async Task StreamSSEWithWebRequestsAsync(string uri, string requestJson, CancellationToken token)
    {
        await _scClient.Rest.GetStreamedJsonAsync(uri, PostMethod, requestJson, webRequest =>
        {
            webRequest.Timeout = -1; // Infinite timeout while we want to stay open in the background
        }, incidentEvent =>
        {
            OnEventsReceived(incidentEvent.ToString());
            return Task.CompletedTask;
        }, token);
    }

    private async Task StreamSSEWithHttpClientAsync(string uri, string requestJson, CancellationToken token)
    {
        await _scClient.Rest.GetStreamedJsonAsync(uri, PostMethod, requestJson, null, incidentEvent =>
        {
            OnEventsReceived(incidentEvent.ToString());
            return Task.CompletedTask;
        }, token, Timeout.InfiniteTimeSpan);
    }

    private bool ShouldUseWebRequests()
    {
        // True only when Rest implements IMobileRestConnection and its ShouldForceWebRequests is
        // true.
        return _scClient.Rest is IMobileRestConnection { ShouldForceWebRequests: true };
    }

    private async Task RenewWebTokenAsync(string authorization)
    {
        // No renewal is sent unless a stream is marked started.
        if (!_isStreamStarted)
        {
            return;
        }

        var request = new RoleManager.ExecuteRequest
        {
             RoleType = new Guid("{9E58371C-45CD-4557-ABDE-3A4FB9BC217C}"),
             Url = UpdateTokenEndPoint ?? "",
             Method = GetMethod,
        };

        request.Headers.Add("Authorization", authorization);
        // The id is empty only before the first stream has started; after that the last stream's
        // id is sent.
        if (_clientId != Guid.Empty)
        {
            request.Headers.Add("ClientId", _clientId.ToString());
        }
      
        var response = await _scClient.RoleManager.ExecuteApiRequestAsync(request);
        // A status other than OK is only logged, not thrown.
        if (response.StatusCode != System.Net.HttpStatusCode.OK)
        {
             _logger.LogError("Request {requestUrl} returned {statusCode} status code.", request.Url, response.StatusCode);
        }
    }

    private void StopStream()
    {
        // Clearing the flag lets the next logon open a new stream; cancelling the token passed to
        // the streaming call is what StartStreamAsync filters out as OperationCanceledException.
        _isStreamStarted = false;
        _cancellationToken?.Cancel();
        _cancellationToken?.Dispose();
        _cancellationToken = null;
    }

    private void OnEventsReceived(string json)
    {
        try
        {
            // Deserialized with IncidentEventConverter; a null result raises no event, and
            // deserialization errors are logged here so they do not propagate into the streaming
            // callback.
            var incidentEvent = JsonConvert.DeserializeObject<IncidentEvent>(json, new IncidentEventConverter());

            if (incidentEvent is not null)
            {
                IncidentEventReceived?.Invoke(this, incidentEvent);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Could not deserialize event {json}", json);
        }
    }

    [SuppressMessage("", "UseIoC")]
    private void OnTokenApplied(object? sender, UserTokenData userTokenData)
    {
        // Starts the stream if none is open, then sends the current authorization header for the
        // open stream's client id; renewal failures are logged with that id.
        StartStreamAsync().FireAndForget();
        RenewWebTokenAsync(_scClient.Rest.AuthorizationHeader).OnException(ex =>
        {
            _logger.LogError(ex, "Could not update sse stream {clientId}", _clientId);
        }).FireAndForget();
    }

    private void OnLogonStateChanged(object? sender, LogonStateChangedArgs e)
    {
        // Logged on (again) starts the stream, a no-op when one is open; relogging on or logging
        // off stops it.
        if (e.State is LogonState.LoggedOn or LogonState.ReloggedOn)
        {
            StartStreamAsync().FireAndForget();
        }
        else if (e.State is LogonState.ReloggingOn or LogonState.LoggedOff)
        {
            StopStream();
        }
    }
}
