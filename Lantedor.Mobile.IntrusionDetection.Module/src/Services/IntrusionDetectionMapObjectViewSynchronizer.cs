/*
 * Keeps intrusion map objects in step with the state of the entities they link to. Adding map
 * objects registers them with a tracker, downloads their linked entities and starts listening to
 * those entities. Removing them stops listening once no tracked map object still points at an
 * entity. All add and remove operations run one at a time under a shared semaphore. From
 * construction until Dispose, state-change events from the notifier are forwarded to the handler
 * aggregator.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.EntitySynchronization.StateChange;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.IntrusionDetection.Services;

internal sealed class IntrusionDetectionMapObjectViewSynchronizer : IIntrusionDetectionMapObjectViewSynchronizer
{
    private readonly ILogger _logger;
    private readonly IEntityMapObjectTracker _entityMapObjectTracker;
    private readonly IIntrusionEntityStateChangeNotifier _entityStateChangeNotifier;
    private readonly IIntrusionEntityStateChangeHandlerAggregator _handlerAggregator;
    private readonly IIntrusionEntityDownloader _intrusionEntityDownloader;

    /// <summary>
    /// Admits one holder at a time, so tracking and untracking never interleave across awaits.
    /// </summary>
    private readonly SemaphoreSlim _addRemoveMapObjectsLock = new(1, 1);

    public IntrusionDetectionMapObjectViewSynchronizer(
        ILogger<IntrusionDetectionMapObjectViewSynchronizer> logger,
        IEntityMapObjectTracker entityMapObjectTracker,
        IIntrusionEntityStateChangeNotifier entityStateChangeNotifier,
        IIntrusionEntityStateChangeHandlerAggregator entityStateChangeHandlerAggregator,
        IIntrusionEntityDownloader intrusionEntityDownloader)
    {
        _logger = logger;
        _entityMapObjectTracker = entityMapObjectTracker;
        _handlerAggregator = entityStateChangeHandlerAggregator;
        _entityStateChangeNotifier = entityStateChangeNotifier;
        _entityStateChangeNotifier.MeaningfulEntityStateChanged += _handlerAggregator.OnStateChange;
        _intrusionEntityDownloader = intrusionEntityDownloader;
    }

    /// <summary>
    /// Tracks intrusion map objects not yet tracked and listens to the state changes of the entities they are bound to.
    /// </summary>
    public async Task KeepTrackOfAsync(IEnumerable<IMapObject> mapObjects)
    {
        // Starts empty so the catch block can roll back whatever was tracked, even when the
        // failure happens before the filter runs.
        IMapObject[] newMapObjects = Array.Empty<IMapObject>();
        try
        {
            await _addRemoveMapObjectsLock.WaitAsync();

            // ToArray fixes the set of new objects once, so tracking them does not change what the
            // lazy filter would return.
            newMapObjects = mapObjects.Where(mapObject => _entityMapObjectTracker.IsTracked(mapObject) == false).ToArray();
            newMapObjects.ForEach(_entityMapObjectTracker.Track);

            IEnumerable<Guid> entityIds = GetEntityIds(newMapObjects);

            IEnumerable<IEntity> intrusionEntities = await _intrusionEntityDownloader.GetEntitiesAsync(entityIds);
            await _entityStateChangeNotifier.ListenToAsync(intrusionEntities);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An exception was thrown while tracking map objects");
            // On any failure only the map objects added by this call are untracked, and earlier
            // ones stay tracked.
            newMapObjects.ForEach(_entityMapObjectTracker.UntrackMapObject);
        }
        finally
        {
            _addRemoveMapObjectsLock.Release();
        }
    }

    public Task KeepTrackOfAsync(IMapObject mapObject) => KeepTrackOfAsync(new[] { mapObject });

    public async Task StopKeepingTrackOfAsync(IMapObject mapObject)
    {
        try
        {
            await _addRemoveMapObjectsLock.WaitAsync();

            if (mapObject.Link.HasValue)
            {
                Guid entityId = mapObject.Link.Value;

                // With two map objects linked to the same entity, removing the first keeps the
                // entity tracked and listened to; removing the second stops listening.
                if (_entityMapObjectTracker.IsEntityTracked(entityId))
                {
                    _entityMapObjectTracker.UntrackMapObject(mapObject);

                    if (!_entityMapObjectTracker.IsEntityTracked(entityId))
                    {
                        await _entityStateChangeNotifier.StopListeningToAsync(entityId);
                    }
                }
            }

        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An exception was thrown while forgetting about map objects");
        }
        finally
        {
            _addRemoveMapObjectsLock.Release();
        }
    }

    public async Task StopKeepingTrackOfAllAsync()
    {
        try
        {
            await _addRemoveMapObjectsLock.WaitAsync();

            // An exception partway stops the loop: entities already handled stay removed and the
            // rest stay tracked.
            foreach (Guid entityBeingListenedTo in _entityMapObjectTracker.GetEntitiesBeingTracked())
            {
                _entityMapObjectTracker.UntrackEntity(entityBeingListenedTo);
                await _entityStateChangeNotifier.StopListeningToAsync(entityBeingListenedTo);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An exception was thrown while forgetting about all map objects");
        }
        finally
        {
            _addRemoveMapObjectsLock.Release();
        }
    }

    /// <summary>
    /// Map objects without a Link add no id, and the set removes duplicates when several objects
    /// share one entity.
    /// </summary>
    private IEnumerable<Guid> GetEntityIds(IEnumerable<IMapObject> newMapObjects) =>
        newMapObjects
            .Select(entity => entity.Link)
            .Where(entityId => entityId.HasValue)
            .Cast<Guid>()
            .ToHashSet();

    public void Dispose()
    {
        // Unsubscribes the aggregator before disposing the notifier it was attached to in the
        // constructor.
        _entityStateChangeNotifier.MeaningfulEntityStateChanged -= _handlerAggregator.OnStateChange;
        _entityStateChangeNotifier.Dispose();
    }
}
