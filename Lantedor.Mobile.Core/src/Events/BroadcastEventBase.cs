using System.Diagnostics;

namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Base of the application's events. An event object is cheap and is created anew for each user
    /// (by the container or by <see cref="IEventAggregator.GetEvent{TEvent}"/>); all objects of the same
    /// event type share one list of subscribers, so a payload published through any of them reaches
    /// every subscriber of that type. An object remembers the subscriptions made through it, which
    /// <see cref="Unsubscribe()"/> removes.
    /// </summary>
    public abstract class BroadcastEventBase
    {
        private static readonly object Gate = new();
        private static readonly Dictionary<Type, List<Subscription>> SubscriptionsByEventType = new();

        private readonly List<Subscription> _ownSubscriptions = new();

        /// <summary>
        /// Raised with the exception thrown by a subscriber that was called on a background thread
        /// (<see cref="EventThreadOption.BackgroundThread"/>, <see cref="EventThreadOption.AsynchronousWithError"/>
        /// or <see cref="EventThreadOption.AsyncNonUiThreadIfRequest"/>), where no caller can catch it.
        /// </summary>
        public static event EventHandler<Exception> SubscriberError;

        /// <summary>
        /// Removes every subscription made through this event object.
        /// </summary>
        public void Unsubscribe()
        {
            lock (Gate)
            {
                if (SubscriptionsByEventType.TryGetValue(GetType(), out var subscriptions))
                {
                    subscriptions.RemoveAll(subscription => _ownSubscriptions.Contains(subscription));
                }

                _ownSubscriptions.Clear();
            }
        }

        /// <summary>
        /// True when this event object holds at least one subscription.
        /// </summary>
        protected bool HasOwnSubscriptions
        {
            get
            {
                lock (Gate)
                {
                    return _ownSubscriptions.Count > 0;
                }
            }
        }

        private protected void AddSubscription(Delegate handler, Action<object> invoke, Func<object, bool> filter, EventThreadOption threadOption)
        {
            ArgumentNullException.ThrowIfNull(handler);
            var subscription = new Subscription(handler, invoke, filter, threadOption, CaptureDispatcher(threadOption));
            lock (Gate)
            {
                if (!SubscriptionsByEventType.TryGetValue(GetType(), out var subscriptions))
                {
                    subscriptions = new List<Subscription>();
                    SubscriptionsByEventType.Add(GetType(), subscriptions);
                }

                subscriptions.Add(subscription);
                _ownSubscriptions.Add(subscription);
            }
        }

        /// <summary>
        /// Removes the subscriptions of this event type whose handler is <paramref name="handler"/>,
        /// whichever event object they were made through.
        /// </summary>
        private protected void RemoveSubscriptions(Delegate handler)
        {
            lock (Gate)
            {
                if (SubscriptionsByEventType.TryGetValue(GetType(), out var subscriptions))
                {
                    subscriptions.RemoveAll(subscription => Equals(subscription.Handler, handler));
                }

                _ownSubscriptions.RemoveAll(subscription => Equals(subscription.Handler, handler));
            }
        }

        private protected void PublishPayload(object payload, bool asynchronous)
        {
            Subscription[] subscriptions;
            lock (Gate)
            {
                subscriptions = SubscriptionsByEventType.TryGetValue(GetType(), out var list) ? list.ToArray() : Array.Empty<Subscription>();
            }

            foreach (var subscription in subscriptions)
            {
                if (subscription.Filter != null && !subscription.Filter(payload))
                {
                    continue;
                }

                Deliver(subscription, payload, asynchronous);
            }
        }

        private static void Deliver(Subscription subscription, object payload, bool asynchronous)
        {
            switch (subscription.ThreadOption)
            {
                case EventThreadOption.UIThread:
                    var dispatcher = subscription.Dispatcher ?? Application.Current?.Dispatcher;
                    if (dispatcher != null && dispatcher.IsDispatchRequired)
                    {
                        dispatcher.Dispatch(() => subscription.Invoke(payload));
                    }
                    else
                    {
                        subscription.Invoke(payload);
                    }

                    break;

                case EventThreadOption.BackgroundThread:
                case EventThreadOption.AsynchronousWithError:
                    RunInBackground(subscription, payload);
                    break;

                case EventThreadOption.AsyncNonUiThreadIfRequest when asynchronous:
                    RunInBackground(subscription, payload);
                    break;

                default:
                    subscription.Invoke(payload);
                    break;
            }
        }

        private static void RunInBackground(Subscription subscription, object payload)
        {
            Task.Run(() =>
            {
                try
                {
                    subscription.Invoke(payload);
                }
                catch (Exception exception)
                {
                    Debug.WriteLine($"A subscriber of {subscription.Handler.Method.DeclaringType}.{subscription.Handler.Method.Name} failed: {exception}");
                    SubscriberError?.Invoke(subscription.Handler.Target, exception);
                }
            });
        }

        private static IDispatcher CaptureDispatcher(EventThreadOption threadOption)
        {
            if (threadOption != EventThreadOption.UIThread)
            {
                return null;
            }

            try
            {
                return Application.Current?.Dispatcher ?? Dispatcher.GetForCurrentThread();
            }
            catch (Exception)
            {
                // No dispatcher can be had here; the subscriber is then called on the publisher's thread.
                return null;
            }
        }

        private sealed class Subscription
        {
            public Subscription(Delegate handler, Action<object> invoke, Func<object, bool> filter, EventThreadOption threadOption, IDispatcher dispatcher)
            {
                Handler = handler;
                Invoke = invoke;
                Filter = filter;
                ThreadOption = threadOption;
                Dispatcher = dispatcher;
            }

            public Delegate Handler { get; }
            public Action<object> Invoke { get; }
            public Func<object, bool> Filter { get; }
            public EventThreadOption ThreadOption { get; }
            public IDispatcher Dispatcher { get; }
        }
    }
}
