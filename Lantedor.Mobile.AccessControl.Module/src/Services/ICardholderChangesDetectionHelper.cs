using Lantedor.Sdk.Rest.Client.Client.Args;

namespace Lantedor.Mobile.AccessControl.Services
{
    /// <summary>
    /// Wrapper for querying and subscribing to SDK events for cardholders and cards.
    /// </summary>
    public interface ICardholderChangesDetectionHelper
    {
        /// <summary>
        /// Subscribes <paramref name="cardholdersAddedEventHandler"/> for the SDK's <see cref="EntityCollectionChangedEventStream.EntityAdded"/> event for cardholders.
        /// </summary>
        /// <param name="cardholdersAddedEventHandler">Delegate to handle the SDK <see cref="EntityCollectionChangedEventStream.EntityAdded"/> event for cardholders.</param>
        Task SubscribeToCardholdersAddedAsync(EventHandler<List<EntityAddedArgs>>? cardholdersAddedEventHandler);

        /// <summary>
        /// Unsubscribes <paramref name="cardholdersAddedEventHandler"/> for the SDK's <see cref="EntityCollectionChangedEventStream.EntityAdded"/> event for cardholders.
        /// </summary>
        /// <param name="cardholdersAddedEventHandler">Delegate to handle the SDK <see cref="EntityCollectionChangedEventStream.EntityAdded"/> event for cardholders.</param>
        Task UnsubscribeToCardholdersAddedAsync(EventHandler<List<EntityAddedArgs>>? cardholdersAddedEventHandler);

        /// <summary>
        /// Resets SDK event subscriptions for all relevant entities.
        /// </summary>
        Task ResetEventHandlersSubscriptionsAsync();
    }
}
