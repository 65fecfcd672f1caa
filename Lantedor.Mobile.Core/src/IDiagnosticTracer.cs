namespace Lantedor.Mobile.Core;

/// <summary>
/// Traces diagnostics, keeps the last ones and raises <see cref="DiagnosticReceived"/> for each,
/// except those a disallowed-diagnostics filter matches.
/// </summary>
public interface IDiagnosticTracer
{
    /// <summary>
    /// Raised for each diagnostic traced and not filtered out.
    /// </summary>
    event EventHandler<DiagnosticEventArgs> DiagnosticReceived;

    /// <summary>
    /// Gets the last diagnostics traced and not filtered out, oldest first.
    /// </summary>
    IEnumerable<DiagnosticData> LastDiagnostics { get; }

    /// <summary>
    /// Drops the diagnostics <paramref name="filter"/> matches until the returned handle is disposed.
    /// </summary>
    IDisposable AddDisallowedDiagnosticsFilter(Predicate<DiagnosticData> filter);

    /// <summary>
    /// Traces an error.
    /// </summary>
    void Trace(string message, Exception exception);

    void Trace(string logSeverity, string message, Exception exception);

    void Trace(string logSeverity, string message, string details);
}
