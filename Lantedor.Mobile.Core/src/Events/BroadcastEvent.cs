namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Event that carries a payload of type <typeparamref name="TPayload"/> to every subscriber of
    /// the event type; see <see cref="BroadcastEventBase"/>.
    /// </summary>
    public abstract class BroadcastEvent<TPayload> : BroadcastEventBase
    {
        /// <summary>
        /// Calls <paramref name="action"/> with each payload published, on the thread chosen by
        /// <paramref name="threadOption"/>. The event keeps a strong reference to the action until it
        /// is unsubscribed; <paramref name="keepSubscriberReferenceAlive"/> is accepted for callers
        /// that ask for it explicitly.
        /// </summary>
        public void Subscribe(Action<TPayload> action, EventThreadOption threadOption = EventThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = true, Predicate<TPayload> filter = null)
        {
            ArgumentNullException.ThrowIfNull(action);
            AddSubscription(action,
                payload => action((TPayload)payload),
                filter == null ? null : payload => filter((TPayload)payload),
                threadOption);
        }

        /// <summary>
        /// Calls <paramref name="action"/> on the publisher's thread with each payload that passes
        /// <paramref name="filter"/>.
        /// </summary>
        public void Subscribe(Action<TPayload> action, Predicate<TPayload> filter) =>
            Subscribe(action, EventThreadOption.PublisherThread, true, filter);

        /// <summary>
        /// Calls <paramref name="action"/> on the thread chosen by <paramref name="threadOption"/> with
        /// each payload that passes <paramref name="filter"/>.
        /// </summary>
        public void Subscribe(Action<TPayload> action, EventThreadOption threadOption, Predicate<TPayload> filter) =>
            Subscribe(action, threadOption, true, filter);

        /// <summary>
        /// Removes the subscriptions of this event type made with <paramref name="action"/>.
        /// </summary>
        public void Unsubscribe(Action<TPayload> action) => RemoveSubscriptions(action);

        /// <summary>
        /// Sends <paramref name="payload"/> to the subscribers. <paramref name="asynchronous"/> false
        /// keeps the subscribers that use <see cref="EventThreadOption.AsyncNonUiThreadIfRequest"/> on the
        /// publisher's thread.
        /// </summary>
        public void Publish(TPayload payload, bool asynchronous = true) => PublishPayload(payload, asynchronous);
    }

    /// <summary>
    /// Event without payload: subscribers only learn that it was raised; see <see cref="BroadcastEventBase"/>.
    /// </summary>
    public abstract class BroadcastEvent : BroadcastEventBase
    {
        /// <summary>
        /// Calls <paramref name="action"/> each time the event is published, on the thread chosen by
        /// <paramref name="threadOption"/>.
        /// </summary>
        public void Subscribe(Action action, EventThreadOption threadOption = EventThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = true)
        {
            ArgumentNullException.ThrowIfNull(action);
            AddSubscription(action, _ => action(), null, threadOption);
        }

        /// <summary>
        /// Removes the subscriptions of this event type made with <paramref name="action"/>.
        /// </summary>
        public void Unsubscribe(Action action) => RemoveSubscriptions(action);

        /// <summary>
        /// Raises the event. <paramref name="asynchronous"/> false keeps the subscribers that use
        /// <see cref="EventThreadOption.AsyncNonUiThreadIfRequest"/> on the publisher's thread.
        /// </summary>
        public void Publish(bool asynchronous = true) => PublishPayload(null, asynchronous);
    }
}
