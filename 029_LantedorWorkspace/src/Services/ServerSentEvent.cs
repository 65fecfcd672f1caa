namespace Lantedor.Workspace.Services;

/// <summary>
/// One event of a server-sent event stream.
/// </summary>
public sealed class ServerSentEvent
{
    public ServerSentEvent(string data)
    {
        Data = data;
    }

    /// <summary>
    /// Gets the data of the event, its data lines joined by new lines.
    /// </summary>
    public string Data { get; }
}
