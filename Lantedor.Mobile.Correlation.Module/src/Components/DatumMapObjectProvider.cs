/*
 * Keeps a list of map objects for correlation datums in step with the correlation service and
 * reports every change to the map as an invalidation. Datums come in three ways: an initial query
 * or lazy resync replaces the whole set, each received event adds one datum, and a datum update
 * with the Removed behavior takes one out. A 10-second timer also prunes objects older than their
 * correlation timeout. The observable collection and the dictionary keyed by DatumKey always
 * change together under SyncRoot. Queries return a copied snapshot, and ClearAsync empties both
 * collections so the next query resyncs.
 */
namespace Lantedor.Mobile.Correlation.Components;

using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;

using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Timers;


/// <summary>
/// Provides map objects for datums.
/// </summary>
internal sealed class DatumMapObjectProvider : MapObjectProviderBase
{
    // Fields
    private ICorrelationService _correlationService;

    /// <summary>
    /// Each Add or Remove on this collection raises CollectionChanged, which becomes an
    /// invalidation, so every change must also be made to _mapObjectsDic.
    /// </summary>
    private readonly ObservableCollection<DatumMapObject> _mapObjects = new ObservableCollection<DatumMapObject>();
    /// <summary>
    /// Index by DatumKey that blocks duplicate inserts and finds the object to remove; each value
    /// is the same instance held in _mapObjects.
    /// </summary>
    private readonly Dictionary<DatumKey, DatumMapObject> _mapObjectsDic = new Dictionary<DatumKey, DatumMapObject>();

    static internal readonly Guid ComponentId = new Guid("{A6268842-CC40-44EC-B09D-35FDFE854438}");

    /// <summary>
    /// Raises Elapsed on a thread-pool thread, so Cleanup can run at the same time as service
    /// events and queries.
    /// </summary>
    private readonly System.Timers.Timer _timer;

    /// <summary>
    /// One lock guards both collections and the writes to _isSynchronized.
    /// </summary>
    private readonly object SyncRoot = new object();
    /// <summary>
    /// Becomes true only after a full sync while the provider is supported; ClearAsync sets it back
    /// to false.
    /// </summary>
    private bool _isSynchronized;

    // Properties

    /// <inheritdoc/>
    protected override ISet<string> SupportedEntityTypes => new HashSet<string>() { "Correlation" };

    /// <inheritdoc/>
    public override Guid UniqueId => ComponentId;

    /// <summary>
    /// Gets the workspace.
    /// </summary>
    public IWorkspace Workspace { get; }

    /// <summary>
    /// Gets a value indicating whether the component requires geo reference.
    /// </summary>
    public override bool RequiresGeoReference => true;

    // Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DatumMapObjectProvider"/> class.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="correlationService">The correlation service.</param>
    /// <param name="allowedEntityTypeService">The allowed entity type service.</param>
    public DatumMapObjectProvider(IWorkspace workspace, ICorrelationService correlationService, IAllowedEntityTypeService allowedEntityTypeService)
        : base(allowedEntityTypeService)
    {
        Workspace = workspace;
        _correlationService = correlationService;

        // Subscribed before any datum is inserted, so every later add and remove reaches
        // FireInvalidate.
        _mapObjects.CollectionChanged += OnMapObjectsCollectionChanged;

        SubscribeCorrelationService();

        // The interval is in milliseconds, so 10000 means a Cleanup pass every 10 seconds,
        // repeating until the timer is disposed.
        _timer = new(10000);
        _timer.Elapsed += OnTimerTimeoutCallback;

        _timer.Start();
    }

    /// <inheritdoc/>
    protected override Task<IList<IMapObject>> PerformQueryAsync(MapContext context, CancellationToken token = default)
    {
        // Lazy resync: the full active set is loaded only once the service is ready, and again
        // after a ClearAsync.
        if (!_isSynchronized && _correlationService.IsReady)
        {
            SynchronizeDatums();
        }

        IList<IMapObject> mapObjects;
        lock (SyncRoot)
        {
            // The copy is taken under the lock, so the caller can enumerate it while events keep
            // changing _mapObjects.
            mapObjects = new List<IMapObject>(_mapObjects);
        }

        return Task.FromResult(mapObjects);
    }

    /// <inheritdoc/>
    public override Task ClearAsync()
    {
        lock (SyncRoot)
        {
            _mapObjects.Clear();
            _mapObjectsDic.Clear();
            // Resetting the flag makes the next PerformQueryAsync load the active datums again.
            _isSynchronized = false;
        }
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Attaches to the correlation service events.
    /// </summary>
    private void SubscribeCorrelationService()
    {
        if (_correlationService != null)
        {
            _correlationService.DatumUpdated += OnCorrelationServiceDatumUpdated;
            _correlationService.EventReceived += OnCorrelationServiceEventReceived;
            _correlationService.InitialQueryCompleted += OnCorrelationServiceInitialQueryCompleted;
        }
    }

    /// <summary>
    /// Detaches from the correlation service events.
    /// </summary>
    private void UnsubscribeCorrelationService()
    {
        if (_correlationService != null)
        {
            _correlationService.DatumUpdated -= OnCorrelationServiceDatumUpdated;
            _correlationService.EventReceived -= OnCorrelationServiceEventReceived;
            _correlationService.InitialQueryCompleted -= OnCorrelationServiceInitialQueryCompleted;
        }
    }

    /// <summary>
    /// Clean.
    /// </summary>
    private void Cleanup()
    {
        if (_correlationService != null)
        {
            // For each entry, the Key's SourceRole and CorrelatedDatumType select which map
            // objects the entry's timeout applies to.
            var states = _correlationService.States;
            var correlationTimeRange = _correlationService.CorrelationTimeRange;
            var now = DateTime.UtcNow;
            HashSet<DatumKey> keysToDelete = new();
            lock (SyncRoot)
            {
                foreach (var kvp in states)
                {
                    var datumKey = kvp.Key;
                    var triggeringEventTimeout = kvp.Value?.Timeout;

                    // The effective timeout is the smaller of the entry's Timeout and
                    // CorrelationTimeRange, and a null Timeout uses the range. For example, a
                    // Timeout of 5 minutes with a range of 2 minutes gives 2 minutes.
                    if (triggeringEventTimeout == null || correlationTimeRange < triggeringEventTimeout)
                    {
                        triggeringEventTimeout = correlationTimeRange;
                    }

                    // A zero or negative timeout turns off pruning for that source role and datum
                    // type.
                    if (triggeringEventTimeout > TimeSpan.Zero)
                    {
                        foreach (var mapObjectEntry in _mapObjectsDic)                        
                        {
                            var key = mapObjectEntry.Key;
                            var mapObject = mapObjectEntry.Value;

                            if (key.SourceRole == datumKey.SourceRole &&
                                key.DataType == datumKey.CorrelatedDatumType)
                            {
                                var datum = mapObject.Datum;

                                // An object is expired when its age reaches the timeout. For
                                // example, a datum stamped 90 seconds ago with a 60-second timeout
                                // is removed.
                                if (now - datum.TimestampUtc >= triggeringEventTimeout)
                                {
                                    keysToDelete.Add(key);

                                    // Removing from _mapObjects here is allowed because the loop
                                    // enumerates _mapObjectsDic, not the observable collection.
                                    _mapObjects.Remove(mapObject);
                                }
                            }
                        }
                    }
                }

                // Dictionary keys are removed only after the loop, because changing a Dictionary
                // while enumerating it throws.
                if (keysToDelete.Count > 0)
                {
                    foreach (var key in keysToDelete)
                    {
                        _mapObjectsDic.Remove(key);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Inserts datums.
    /// </summary>
    private void InsertDatums(IList<IStatefulDatum> datums, EventBase? sourceEvent = null)
    {
        // Nothing is inserted while IsSupported returns false.
        if (IsSupported(null!))
        {
            // Monitor locks are re-entrant, so SynchronizeDatums can call this while it already
            // holds SyncRoot.
            lock (SyncRoot)
            {
                foreach (var datum in datums)
                {
                    // Datums already marked Removed are never shown.
                    if (datum.Behavior != StatefulDatumBehavior.Removed)
                    {
                        var datumKey = new DatumKey(datum.InitialDatum);

                        // A datum whose key is already present is skipped, so the first map object
                        // for a key is kept and its source event is not replaced.
                        if (!_mapObjectsDic.ContainsKey(datumKey))
                        {
                            // Clusterability is worked out once, when the object is created.
                            var isClusterable = datum.InitialDatum.GetIsClusterable(_correlationService);
                            var mapObject = new DatumMapObject(datum, sourceEvent, isClusterable);
                            _mapObjects.Add(mapObject);
                            _mapObjectsDic.Add(datumKey, mapObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Synchronizes the datums.
    /// </summary>
    private void SynchronizeDatums()
    {
        // If ActiveDatums is null, nothing changes and _isSynchronized stays false, so the next
        // query tries again.
        var datums = _correlationService.ActiveDatums;

        if (datums != null)
        {
            SynchronizeDatums(datums);
        }
    }

    /// <summary>
    /// Synchronizes the datums.
    /// </summary>
    /// <param name="datums"></param>
    private void SynchronizeDatums(IList<IStatefulDatum> datums)
    {
        lock (SyncRoot)
        {
            // Removing items one at a time from the end, rather than calling Clear, makes each
            // step raise a Remove change that carries the old item, so the invalidation lists
            // every removed object.
            for (int i = _mapObjects.Count - 1; i >= 0; i--)
            {
                _mapObjects.RemoveAt(i);
            }
            _mapObjectsDic.Clear();

            // When unsupported, the set stays empty and the flag stays false, so later queries
            // keep retrying the sync.
            if (IsSupported(null!))
            {
                if (datums?.Any() == true)
                {
                    InsertDatums(datums);
                }

                // Set even when the service returned no datums, so an empty result is not fetched
                // again on every query.
                _isSynchronized = true;
            }
        }
    }

    /// <summary>
    /// Called when datum updated.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCorrelationServiceDatumUpdated(object? sender, DatumUpdatedEventArgs e)
    {
        var datum = e.Datum;

        // Only removal is handled here; other updates leave the existing map object in place.
        if (datum.Behavior == StatefulDatumBehavior.Removed)
        {
            var datumKey = new DatumKey(datum.InitialDatum);

            lock (SyncRoot)
            {
                if (_mapObjectsDic.TryGetValue(datumKey, out DatumMapObject? mapObject))
                {
                    _mapObjects.Remove(mapObject);
                    _mapObjectsDic.Remove(datumKey);
                }
            }
        }
    }

    /// <summary>
    /// Called when event received.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCorrelationServiceEventReceived(object? sender, DatumEventReceivedEventArgs e)
    {
        // The single datum is wrapped in a list so it goes through the same duplicate and Removed
        // checks, and the triggering event is attached to the new object.
        InsertDatums(new List<IStatefulDatum>() { e.Datum }, e.Event);
    }

    /// <summary>
    /// Called when initial query completed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCorrelationServiceInitialQueryCompleted(object? sender, InitialQueryCompletedEventArgs e)
    {
        // The service's initial result replaces whatever the provider held.
        SynchronizeDatums(e.Datums);
    }

    /// <summary>
    /// Called when the collection changed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMapObjectsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        var added = new List<IMapObject>();
        var removed = new List<IMapObject>();

        // A Reset change, such as the one raised by Clear, has null NewItems and OldItems, so both
        // lists stay empty.
        if (e.NewItems != null)
        {
            foreach (IMapObject item in e.NewItems)
            {
                added.Add(item);
            }
        }

        if (e.OldItems != null)
        {
            foreach (IMapObject item in e.OldItems)
            {
                removed.Add(item);
            }
        }

        // One invalidation is raised per collection change, listing only the items that changed.
        var args = new InvalidatedEventArgs(added, removed, null);
        FireInvalidate(args);
    }

    /// <summary>
    /// Called when the Timer hits Timeout.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnTimerTimeoutCallback(Object? sender, ElapsedEventArgs e)
    {
        // Cleanup takes SyncRoot itself, so this timer thread waits for any insert or sync in
        // progress.
        Cleanup();
    }

    /// <inheritdoc/>
    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            if (_correlationService != null)
            {
                // Handlers are detached before the service is cleared, so no event runs against a
                // disposed provider.
                UnsubscribeCorrelationService();
                // With the service set to null, a later Cleanup call finds nothing to do.
                _correlationService = null!;
            }

            if (_mapObjects != null)
            {
                _mapObjects.CollectionChanged -= OnMapObjectsCollectionChanged;
            }

            // The handler is detached before disposal, so no further Cleanup runs are raised.
            _timer.Elapsed -= OnTimerTimeoutCallback;
            _timer.Dispose();
        }

        base.Dispose(isDisposing);
    }
}
