using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Receives the events of the server while the user is signed in. Each event is first offered to the
/// <see cref="Preprocess"/> handlers; one that none handled is kept in a cache of recent events
/// and broadcast as an <see cref="EventReceivedEvent"/>. The cache is emptied on disconnection.
/// </summary>
public sealed class EventService : IEventService
{
    /// <summary>
    /// Events kept at most; the oldest are dropped first.
    /// </summary>
    internal const int MaxCachedEvents = 500;

    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IEventAggregator _eventAggregator;
    private readonly ILogger<EventService> _logger;
    private readonly LinkedList<EventBase> _cache = new();
    private readonly object _lock = new();
    private bool _disposed;

    public EventService(IWorkspaceSecurityCenterClient scClient, IEventAggregator eventAggregator, ILogger<EventService> logger)
    {
        _scClient = scClient;
        _eventAggregator = eventAggregator;
        _logger = logger;

        _scClient.EventReceived += OnEventReceived;
        _scClient.Disconnected += OnDisconnected;
    }

    /// <inheritdoc />
    public event EventHandler<PreprocessEventArgs>? Preprocess;

    /// <inheritdoc />
    public Task<IEnumerable<EventBase>> QueryCacheAsync(Func<EventBase, bool> predicate)
    {
        lock (_lock)
        {
            IEnumerable<EventBase> result = _cache.Where(predicate ?? (_ => true)).ToList();
            return Task.FromResult(result);
        }
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _scClient.EventReceived -= OnEventReceived;
        _scClient.Disconnected -= OnDisconnected;
        lock (_lock)
        {
            _cache.Clear();
        }
    }

    private void OnEventReceived(object sender, EventReceivedArgs e)
    {
        var receivedEvent = e?.Event;
        if (receivedEvent == null)
        {
            return;
        }

        var args = new PreprocessEventArgs(receivedEvent);
        try
        {
            Preprocess?.Invoke(this, args);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An event handler failed on {EventType}", receivedEvent.EventType);
        }

        if (args.Handled)
        {
            return;
        }

        lock (_lock)
        {
            _cache.AddLast(receivedEvent);
            while (_cache.Count > MaxCachedEvents)
            {
                _cache.RemoveFirst();
            }
        }

        _eventAggregator?.GetEvent<EventReceivedEvent>().Publish(new EventReceivedEventData(receivedEvent));
    }

    private void OnDisconnected(object sender, DisconnectedEventArgs e)
    {
        lock (_lock)
        {
            _cache.Clear();
        }
    }
}
