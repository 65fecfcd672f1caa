namespace Lantedor.Workspace.Services;

/// <summary>
/// Reads a server-sent event stream.
/// </summary>
public interface IServerSentEventReceiver
{
    /// <summary>
    /// Sends the request that opens the stream and hands each event to
    /// <paramref name="onEventReceivedAsync"/> until the stream ends or is cancelled.
    /// </summary>
    Task<ServerSentEventReceiverResult> ReceiveStreamedEventsAsync(string uri, string httpVerb, string content,
        Func<ServerSentEvent, Task> onEventReceivedAsync, CancellationToken? cancellationToken);
}
