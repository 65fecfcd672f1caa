/*
 * Keeps a set of handlers for entity-added events and attaches each one to the entity event
 * source. While at least one handler is registered, one SignalR filter for cardholders and
 * visitors stays active on the stream source. The first subscriber creates that filter, and the
 * last one to leave removes it. A reset unsubscribes every handler and then subscribes them again,
 * which registers a new filter.
 */
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.AccessControl.Services;

internal sealed partial class CardholderChangesDetectionHelper : ICardholderChangesDetectionHelper
{
    /// <summary>
    /// Because this is a set, subscribing the same delegate twice attaches it only once, and
    /// removing a handler that was never added does nothing.
    /// </summary>
    private readonly ISet<EventHandler<List<EntityAddedArgs>>> _cardholdersAddedEventHandlers =
        new HashSet<EventHandler<List<EntityAddedArgs>>>();

    private readonly IStreamEventSource _streamEventSource;
    private readonly IEntityEventSource _entityEventSource;
    /// <summary>
    /// Null means no server-side filter is registered. Otherwise it holds the id returned by
    /// AddToSignalRFilterAsync, which is needed to remove that filter later.
    /// </summary>
    private Guid? _entityAddedFilterId;

    public CardholderChangesDetectionHelper(IStreamEventSource streamEventSource, IEntityEventSource entityEventSource)
    {
        _streamEventSource = streamEventSource;
        _entityEventSource = entityEventSource;
    }

    public async Task SubscribeToCardholdersAddedAsync(
        EventHandler<List<EntityAddedArgs>> cardholdersAddedEventHandler)
    {
        if (_cardholdersAddedEventHandlers.Add(cardholdersAddedEventHandler))
        {
            _entityEventSource.EntitiesAdded += cardholdersAddedEventHandler;

            // Only the first handler creates the filter; later handlers reuse it.
            if (_entityAddedFilterId == null)
            {
                // The filter names both the cardholder and visitor entities and their type names,
                // so additions of either kind are reported.
                var entityAddedEventFilter = new EventFilter();
                entityAddedEventFilter.Entities.Add(Guids.AllCardholders);
                entityAddedEventFilter.Entities.Add(Guids.Visitors);
                entityAddedEventFilter.EntityTypes.Add("Cardholders");
                entityAddedEventFilter.EntityTypes.Add("Visitors");
                _entityAddedFilterId = await _streamEventSource.AddToSignalRFilterAsync(entityAddedEventFilter);
            }
        }
    }

    public async Task UnsubscribeToCardholdersAddedAsync(
        EventHandler<List<EntityAddedArgs>> cardholdersAddedEventHandler)
    {
        if (_cardholdersAddedEventHandlers.Remove(cardholdersAddedEventHandler))
        {
            _entityEventSource.EntitiesAdded -= cardholdersAddedEventHandler;

            // The shared server-side filter goes with the last subscriber.
            if (_cardholdersAddedEventHandlers.Count == 0 && _entityAddedFilterId is Guid filterId)
            {
                // The id is cleared before the removal is awaited. A subscribe that runs during
                // the await then creates a new filter instead of reusing the one being removed.
                _entityAddedFilterId = null;
                await _streamEventSource.RemoveFromSignalRFilterAsync(filterId);
            }
        }
    }

    public async Task ResetEventHandlersSubscriptionsAsync()
    {
        // This takes a copy because unsubscribing removes items from the set, which would break
        // enumeration over the set itself.
        var handlers = _cardholdersAddedEventHandlers.ToList();

        List<Task> subscritionsTasks = new();
        foreach (var handler in handlers)
        {
            subscritionsTasks.Add(UnsubscribeToCardholdersAddedAsync(handler));
        }

        await Task.WhenAll(subscritionsTasks);

        subscritionsTasks.Clear();
        // Handlers are subscribed again one at a time, in order. The first call finds no filter
        // id, so it registers a new filter.
        foreach (var handler in handlers)
        {
            await SubscribeToCardholdersAddedAsync(handler);
        }

        await Task.WhenAll(subscritionsTasks);
    }
}
