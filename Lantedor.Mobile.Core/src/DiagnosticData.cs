using Newtonsoft.Json;

namespace Lantedor.Mobile.Core;

/// <summary>
/// One traced diagnostic.
/// </summary>
public sealed class DiagnosticData
{
    /// <summary>
    /// Creates a diagnostic traced now.
    /// </summary>
    public DiagnosticData(string tracerId, string logSeverity, string message, string details)
        : this(tracerId, logSeverity, message, details, DateTime.UtcNow)
    {
    }

    /// <summary>
    /// Creates a diagnostic traced at <paramref name="timestamp"/> (as read back from storage).
    /// </summary>
    [JsonConstructor]
    public DiagnosticData(string tracerId, string logSeverity, string message, string details, DateTime timestamp)
    {
        TracerID = tracerId;
        LogSeverity = logSeverity;
        Message = message;
        Details = details;
        Timestamp = timestamp;
    }

    /// <summary>
    /// Gets the id of the tracer that traced it.
    /// </summary>
    public string TracerID { get; }

    /// <summary>
    /// Gets the severity, such as "Debug", "Information", "Warning" or "Error".
    /// </summary>
    public string LogSeverity { get; }

    public string Message { get; }

    public string Details { get; }

    /// <summary>
    /// Gets when it was traced, in UTC.
    /// </summary>
    public DateTime Timestamp { get; }
}
