using Lantedor.Client;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Service that
/// - Listens to Diagnostic Event Arguments
/// - Caches them
/// - Expose them publicly
/// </summary>
internal sealed class CachedDiagnosticService : ICachedDiagnosticService
{
    /// <summary>
    /// This queue is capped at 2000 entries. The const it uses is declared below, which is legal in
    /// C#.
    /// </summary>
    private readonly FixedSizedQueue<DiagnosticData> _cachedDiagnostics = new(MaximumCachedDiagnosticSize);
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IThreadService _threadService;
    private readonly ILogger _logger;

    private const int MaximumCachedDiagnosticSize = 2000;

    /// <inheritdoc/>
    public event EventHandler<DiagnosticEventArgs>? DiagnosticReceived;

    /// <summary>
    /// Constructor
    /// </summary>
    public CachedDiagnosticService(IApplicationPersistentSettings applicationPersistentSettings, IThreadService threadService, ILogger<CachedDiagnosticService> logger)
    {
        _threadService = threadService;
        _logger = logger;

        _applicationPersistentSettings = applicationPersistentSettings;
        // Diagnostics persisted by earlier sessions are loaded first, so the cap applies across
        // sessions.
        foreach (var diagnosticData in _applicationPersistentSettings.CachedDiagnostics)
        {
            _cachedDiagnostics.Enqueue(diagnosticData);
        }

        // The subscription starts before the session marker is added. A diagnostic raised in
        // between can therefore be cached before the marker.
        SubscribeDiagnostics();

        // The empty tracer id and details mark the boundary between sessions in the persisted log.
        AddCachedDiagnosticEntry(new DiagnosticData(string.Empty, string.Empty, "New session detected", string.Empty));
    }

    /// <inheritdoc/>
    public IEnumerable<DiagnosticData> GetCachedDiagnostics()
    {
        // This returns a snapshot with the newest entries first. Callers never enumerate the live
        // queue.
        return _cachedDiagnostics
           .OrderByDescending(diagnosticData => diagnosticData.Timestamp)
           .ToList();
    }

    /// <summary>
    /// Subscribes to the application diagnostics.
    /// </summary>
    private void SubscribeDiagnostics()
    {
        if (Microsoft.Maui.Controls.Application.Current is IDiagnosticHost diagnosticHost)
        {
            diagnosticHost.DiagnosticTracer.DiagnosticReceived += OnTracerDiagnosticReceived;
         }
    }

    /// <summary>
    /// Adds an entry to the cache diagnostic list.
    /// </summary>
    /// <param name="entry">Entry being added.</param>
    private void AddCachedDiagnosticEntry(DiagnosticData entry)
    {
        //Note: No lock needed, the underlying _cachedDiagnostics is atomic and thread safe and we do not need to
        //      enumerate. Since between each update we reserialize the list anyway.
        _cachedDiagnostics.Enqueue(entry);

        // Listeners are told about the entry before it is persisted.
        DiagnosticReceived?.Invoke(this, new DiagnosticEventArgs(entry));

        //update cache
        //Note: If we ever want to be able to remove specific elements from the list, we need to make sure we get a copy of the list
        //      and reset it as the cache only when we are done processing it in a lock.
        _applicationPersistentSettings.CachedDiagnostics = new Queue<DiagnosticData>(_cachedDiagnostics);
    }

    /// <summary>
    /// Triggered when a diagnostic is emitted through the application Diagnostic Tracer.
    /// </summary>
    /// <param name="sender">Entity that triggered the event</param>
    /// <param name="e">Event argument</param>
    private void OnTracerDiagnosticReceived(object? sender, DiagnosticEventArgs e)
    {
        // Caching runs off the caller's thread. Failures are only logged, so a bad entry never
        // reaches the tracer.
        _threadService.InvokeOnBackgroundThreadAsync(() => AddCachedDiagnosticEntry(e.DiagnosticData))
        .OnException(exc => _logger.LogWarning(exc, "Exception thrown while trying to add to the cached diagnostics"))
        .FireAndForget();
    }
}
