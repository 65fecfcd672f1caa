namespace Lantedor.Workspace.Services;

/// <summary>
/// One event of a server-sent event stream.
/// </summary>
public sealed class ServerSentEvent
{
    public ServerSentEvent(string data, string eventType = null)
    {
        Data = data;
        EventType = eventType;
    }

    /// <summary>
    /// Gets the type of the event, its "event:" line; null when it has none.
    /// </summary>
    public string EventType { get; }

    /// <summary>
    /// Gets the data of the event, its data lines joined by new lines.
    /// </summary>
    public string Data { get; }
}
