using System.Net;
using System.Text;
using Microsoft.Extensions.Logging;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Reads a server-sent event stream over HTTP: events are separated by a blank line and their
/// "data:" lines make their data, their "event:" line their type.
/// </summary>
public sealed class ServerSentEventReceiver : IServerSentEventReceiver
{
    /// <summary>
    /// One client is shared by every stream. The timeout is infinite because a stream stays open,
    /// so only cancellation ends the wait.
    /// </summary>
    private static readonly HttpClient HttpClient = new() { Timeout = Timeout.InfiniteTimeSpan };
    private readonly ILogger<ServerSentEventReceiver> _logger;

    public ServerSentEventReceiver(ILogger<ServerSentEventReceiver> logger)
    {
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<ServerSentEventReceiverResult> ReceiveStreamedEventsAsync(string uri, string httpVerb, string content,
        Func<ServerSentEvent, Task> onEventReceivedAsync, CancellationToken? cancellationToken)
    {
        var token = cancellationToken ?? CancellationToken.None;
        using var request = new HttpRequestMessage(new HttpMethod(httpVerb.ToUpperInvariant()), uri);
        request.Headers.Accept.ParseAdd("text/event-stream");
        if (content != null)
        {
            request.Content = new StringContent(content, Encoding.UTF8, "application/json");
        }

        try
        {
            // ResponseHeadersRead lets events be read as they arrive, instead of after the whole
            // body.
            using var response = await HttpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            // A 401 or 403 is reported as a failed login, not an error.
            if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
            {
                return ServerSentEventReceiverResult.FailedLogin;
            }

            if (!response.IsSuccessStatusCode)
            {
                _logger.LogWarning("The event stream {uri} answered {status}", uri, response.StatusCode);
                return ServerSentEventReceiverResult.AnExceptionOccured;
            }

            using var stream = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
            using var reader = new StreamReader(stream);
            var data = new StringBuilder();
            string eventType = null;
            string line;
            while ((line = await reader.ReadLineAsync(token).ConfigureAwait(false)) != null)
            {
                // A blank line ends the event. An event without data is dropped, and its type is
                // forgotten.
                if (line.Length == 0)
                {
                    if (data.Length > 0)
                    {
                        // The handler is awaited before the next line is read; if it throws, the
                        // stream ends as an error.
                        await onEventReceivedAsync(new ServerSentEvent(data.ToString(), eventType)).ConfigureAwait(false);
                        data.Clear();
                    }

                    eventType = null;
                    continue;
                }

                if (line.StartsWith("event:", StringComparison.Ordinal))
                {
                    // "event:" is 6 characters long.
                    eventType = line.Substring(6).Trim();
                }

                if (line.StartsWith("data:", StringComparison.Ordinal))
                {
                    // Several data lines are joined with "\n", so "data: a" then "data: b" gives
                    // "a\nb".
                    if (data.Length > 0)
                    {
                        data.Append('\n');
                    }

                    data.Append(line.AsSpan(5).TrimStart(' '));
                }
            }

            // The stream ending normally counts as established; data with no blank line after it
            // is not delivered.
            return ServerSentEventReceiverResult.ConnectionEstablished;
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            // Only the caller's cancellation counts as canceled; other cancellations are reported
            // as errors.
            return ServerSentEventReceiverResult.Canceled;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The event stream {uri} broke", uri);
            return ServerSentEventReceiverResult.AnExceptionOccured;
        }
    }
}
