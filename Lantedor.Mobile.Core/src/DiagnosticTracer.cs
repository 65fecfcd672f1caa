/*
 * Keeps a bounded, thread-safe history of diagnostics stamped with one tracer id, skips any
 * diagnostic a registered filter matches, and raises an event for each one kept. A filter stays
 * active until the handle returned when it was added is disposed. One lock guards both the queue
 * and the filter list.
 */
namespace Lantedor.Mobile.Core;

/// <inheritdoc />
public sealed class DiagnosticTracer : IDiagnosticTracer
{
    private readonly object _sync = new();
    /// <summary>
    /// Oldest first. With a capacity of 500, the 501st trace drops the first; a capacity of 0 keeps
    /// nothing.
    /// </summary>
    private readonly Queue<DiagnosticData> _lastDiagnostics = new();
    private readonly List<Predicate<DiagnosticData>> _disallowedFilters = new();
    private readonly string _tracerId;
    private readonly int _capacity;

    /// <summary>
    /// Creates a tracer whose diagnostics carry <paramref name="tracerId"/> and that keeps the last
    /// <paramref name="capacity"/> of them.
    /// </summary>
    public DiagnosticTracer(string tracerId, int capacity = 500)
    {
        _tracerId = tracerId;
        _capacity = capacity;
    }

    /// <inheritdoc />
    public event EventHandler<DiagnosticEventArgs> DiagnosticReceived;

    /// <inheritdoc />
    public IEnumerable<DiagnosticData> LastDiagnostics
    {
        get
        {
            lock (_sync)
            {
                // Returns a copy, so callers can enumerate it while other threads trace.
                return _lastDiagnostics.ToList();
            }
        }
    }

    /// <inheritdoc />
    public IDisposable AddDisallowedDiagnosticsFilter(Predicate<DiagnosticData> filter)
    {
        ArgumentNullException.ThrowIfNull(filter);
        lock (_sync)
        {
            _disallowedFilters.Add(filter);
        }

        // List.Remove takes out one occurrence, so a predicate added twice needs both handles
        // disposed.
        return new FilterHandle(this, filter);
    }

    /// <inheritdoc />
    public void Trace(string message, Exception exception) => Trace("Error", message, exception);

    /// <inheritdoc />
    public void Trace(string logSeverity, string message, Exception exception)
        => Trace(logSeverity, message, exception?.ToString() ?? string.Empty);

    /// <inheritdoc />
    public void Trace(string logSeverity, string message, string details)
    {
        var data = new DiagnosticData(_tracerId, logSeverity, message, details);
        lock (_sync)
        {
            // A matched diagnostic is neither stored nor raised.
            if (_disallowedFilters.Any(filter => filter(data)))
            {
                return;
            }

            _lastDiagnostics.Enqueue(data);
            while (_lastDiagnostics.Count > _capacity)
            {
                _lastDiagnostics.Dequeue();
            }
        }

        // Raised after the lock is released, so handlers run without holding it.
        DiagnosticReceived?.Invoke(this, new DiagnosticEventArgs(data));
    }

    private sealed class FilterHandle(DiagnosticTracer tracer, Predicate<DiagnosticData> filter) : IDisposable
    {
        public void Dispose()
        {
            lock (tracer._sync)
            {
                tracer._disallowedFilters.Remove(filter);
            }
        }
    }
}
