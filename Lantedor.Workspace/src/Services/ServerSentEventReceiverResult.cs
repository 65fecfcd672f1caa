namespace Lantedor.Workspace.Services;

/// <summary>
/// How a server-sent event stream ended.
/// </summary>
public enum ServerSentEventReceiverResult
{
    /// <summary>
    /// The stream was open, then the server closed it.
    /// </summary>
    ConnectionEstablished,

    /// <summary>
    /// The server refused the credentials.
    /// </summary>
    FailedLogin,

    /// <summary>
    /// The stream could not be opened or broke.
    /// </summary>
    AnExceptionOccured,

    /// <summary>
    /// The receiver was asked to stop.
    /// </summary>
    Canceled,
}
