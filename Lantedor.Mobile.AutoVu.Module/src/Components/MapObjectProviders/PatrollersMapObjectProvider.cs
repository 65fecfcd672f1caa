/*
 * Supplies patroller positions as map objects and keeps them current from live events.
 * PerformQueryAsync loads the map's dynamic patroller objects, keeps those with a usable position
 * and stores them in _buffer by entity id, and PerformSearchAsync matches names against a copy of
 * that buffer. MapObjectUpdateEvent messages update the buffered object in place and queue it in
 * _invalidated. The debouncer then calls OnPerformUpdates to redraw the queued objects in one
 * batch. Both collections are reached from event callbacks and from queries, so each access takes
 * that collection's lock.
 */
using Lantedor.Mobile.AutoVu.Maps;
using Lantedor.Client;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Client.Model.Event;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.AutoVu.Components.MapObjectProviders
{
    internal sealed class PatrollersMapObjectProvider : MapObjectProviderBase
    {
        /// <summary>
        /// The unique id for this component
        /// </summary>
        private static readonly Guid ComponentId = new("{123DA904-44AC-46BC-87E3-99DA0DC39555}");

        /// <inheritdoc />
        protected override ISet<string> SupportedEntityTypes => new HashSet<string> { "Patrollers", "LprUnits" };

        /// <inheritdoc />
        public override Guid UniqueId => ComponentId;

        /// <inheritdoc />
        public override bool RequiresGeoReference => true;

        /// <summary>
        /// Objects whose position changed since the last flush; being a set, several updates to one
        /// patroller before a flush lead to a single Invalidate.
        /// </summary>
        private readonly HashSet<PatrollerMapObject> _invalidated = new();
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        /// <summary>
        /// Patroller objects from the latest query, keyed by entity id; event updates only reach
        /// patrollers present here.
        /// </summary>
        private readonly Dictionary<Guid, PatrollerMapObject> _buffer = new();
        private readonly IMapObjectMapSearcherResultFactory _searchResultFactory;
        private IEntityCacheTask _cacheTask;
        private Debouncer _debouncer;

        public PatrollersMapObjectProvider(
            IWorkspaceSecurityCenterClient scClient,
            IAllowedEntityTypeService allowedEntityTypeService,
            IMapObjectMapSearcherResultFactory searchResultFactory)
            : base(allowedEntityTypeService)
        {
            _workspaceSecurityCenterClient = scClient;
            // Gathers bursts of location updates into batched calls of OnPerformUpdates.
            _debouncer = new Debouncer(false, OnPerformUpdates, 1000, 1000);

            // Entity cache used to fetch the map entity; ClearAsync resets it and Dispose disposes
            // it.
            _cacheTask = _workspaceSecurityCenterClient.BuildEntityMonitor(1000, 10000);
            // Stays subscribed for the provider's lifetime and is removed in Dispose.
            _workspaceSecurityCenterClient.EventReceived += OnEventReceived;
            _searchResultFactory = searchResultFactory;
        }

        /// <inheritdoc />
        protected override async Task<IList<IMapObject>> PerformQueryAsync(MapContext context, CancellationToken token = default)
        {
            IList<IMapObject> result = new List<IMapObject>();

            // The token is not passed to the awaited calls; it is checked after each one, and a
            // cancelled query returns an empty list without touching the buffer.
            var map = await _cacheTask.GetEntityAsync<MobileMapEntity>(context.MapId, true);

            if (token.IsCancellationRequested)
            {
                return result;
            }

            var mapObjects = await map.GetDynamicMapObjectsAsync(new List<string> { "Patrollers" });

            if (token.IsCancellationRequested)
            {
                return result;
            }

            if (mapObjects != null)
            {
                var ids = new List<Guid>();

                lock (_buffer)
                {
                    // The buffer is rebuilt on every query, so patrollers missing from the new
                    // result stop receiving event updates. Dictionary.Add requires each GuidValue
                    // to appear once per result, and a repeated id throws.
                    _buffer.Clear();

                    foreach (var mapObject in mapObjects)
                    {
                        // Objects at exactly (0, 0) go neither to the buffer nor to the result.
                        if (HasValidPosition(mapObject))
                        {
                            ids.Add(mapObject.GuidValue);

                            var patrollerMapObject = new PatrollerMapObject(UniqueId, mapObject);

                            _buffer.Add(mapObject.GuidValue, patrollerMapObject);
                            // The same instance sits in the buffer and in the result, so later
                            // event updates change the object the map is showing.
                            result.Add(patrollerMapObject);
                        }
                    }
                }
            }

            return result;
        }

        protected override async Task<IEnumerable<MapObjectMapSearcherResult>> PerformSearchAsync(MapSearcherContext context, CancellationToken token = default)
        {
            var searcherResults = new List<MapObjectMapSearcherResult>();
            IEnumerable<PatrollerMapObject> mapObjects;

            lock (_buffer)
            {
                // The values are copied inside the lock; the loop below then enumerates the copy
                // outside the lock.
                mapObjects = new List<PatrollerMapObject>(_buffer.Values);
            }

            foreach (var mapObject in mapObjects)
            {
                string entityName = mapObject?.Name?.ToLowerInvariant();

                if (entityName is not null)
                {
                    // Both the name and context.Text (lowercased by MapSearcherContext) are
                    // lowercase, so the match is case-insensitive.
                    if (entityName.Contains(context.Text))
                    {
                        // Distance from the searcher's current location to the patroller's last
                        // known position, handed to the result factory.
                        Distance distance = GeoTools.GetDistance(context.CurrentLocation, new(mapObject.Latitude, mapObject.Longitude));

                        var result = await _searchResultFactory.CreateAsync(mapObject, mapObject.Name, distance);
                        searcherResults.Add(result);

                        // Cancellation is checked only after a match is added, so a cancelled
                        // search returns the matches found up to that point.
                        if (token.IsCancellationRequested)
                        {
                            return searcherResults;
                        }
                    }
                }
            }

            return searcherResults;
        }

        /// <summary>
        /// Resets the entity cache only; the patroller buffer is left as it is.
        /// </summary>
        public override async Task ClearAsync()
        {
            if (_cacheTask is not null)
            {
                await _cacheTask.ResetAsync();
            }
        }

        /// <summary>
        /// Example: (0, 12.5) passes and only (0.0, 0.0) is rejected.
        /// </summary>
        private bool HasValidPosition(IMapObject patroller)
        {
            // this is to avoid clustering problems with entities on the Null Island
            // (https://en.wikipedia.org/wiki/Null_Island)
            return patroller.Latitude != 0.0 || patroller.Longitude != 0.0;
        }

        /// <summary>
        /// Handles only events whose type is "MapObjectUpdateEvent", forwarding their source
        /// entity, coordinates and running state.
        /// </summary>
        private void OnEventReceived(object sender, EventReceivedArgs e)
        {
            if (e.Event.EventType == "MapObjectUpdateEvent")
            {
                var mapUpdateEvent = e.Event as MapObjectUpdateEvent;
                OnPatrollerLocationChanged(
                    mapUpdateEvent!.SourceEntity,
                    mapUpdateEvent.Latitude,
                    mapUpdateEvent.Longitude,
                    mapUpdateEvent.RunningState);
            }
        }

        /// <summary>
        /// Runs as async void from the event handler, so every exception is caught and traced here
        /// instead of reaching the caller.
        /// </summary>
        private async void OnPatrollerLocationChanged(Guid entityId, double latitude, double longitude, string runningState)
        {
            try
            {
                PatrollerMapObject mapObject;

                lock (_buffer)
                {
                    // The lookup holds the lock, but the object is changed after the lock is
                    // released.
                    _buffer.TryGetValue(entityId, out mapObject);
                }

                if (mapObject is not null)
                {
                    mapObject.Latitude = latitude;
                    mapObject.Longitude = longitude;

                    await mapObject.SetRunningStateAsync(runningState);

                    lock (_invalidated)
                    {
                        // Queues the object for the next batched redraw instead of invalidating it
                        // at once.
                        _invalidated.Add(mapObject);
                    }

                    // Null-conditional because Dispose sets _debouncer to null.
                    _debouncer?.Trigger();
                }
            }
            catch (Exception ex)
            {
                Application.Current.Trace("An error has occurred while OnPatrollerLocationChanged", ex, this);
            }
        }

        /// <summary>
        /// Invalidates every queued object and empties the queue while holding the lock, so updates
        /// arriving meanwhile wait and land in the next batch.
        /// </summary>
        private void OnPerformUpdates()
        {
            lock (_invalidated)
            {
                foreach (var mapObject in _invalidated)
                {
                    mapObject.Invalidate();
                }

                _invalidated.Clear();
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="isDisposing">True to release both managed and unmanaged resources; False to release only unmanaged resources.</param>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _cacheTask?.Dispose();
                // Clearing the field makes ClearAsync skip the reset after disposal.
                _cacheTask = null;

                _debouncer?.Dispose();
                _debouncer = null;

                if (_workspaceSecurityCenterClient is not null)
                {
                    // Unsubscribing stops further events from updating buffered objects after
                    // disposal.
                    _workspaceSecurityCenterClient.EventReceived -= OnEventReceived;
                }

                _invalidated.Clear();
            }

            base.Dispose(isDisposing);
        }
    }
}
