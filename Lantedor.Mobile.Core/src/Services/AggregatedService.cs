using Lantedor.Mobile.Core.Events;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Base of a service that works over every implementation of <typeparamref name="T"/>
    /// registered for aggregation. The set is read once on creation and grows when a module
    /// registers more (announced by <see cref="AggregatedServiceAddedEvent"/>).
    /// </summary>
    public abstract class AggregatedService<T>
        where T : class
    {
        private readonly IServiceLocator _serviceLocator;
        private readonly object _lock = new();
        private AggregatedServiceAddedEvent _aggregatedServiceAddedEvent;
        private List<T> _items;

        /// <summary>
        /// Initializes the service with the implementations registered so far.
        /// </summary>
        protected AggregatedService(AggregatedServiceAddedEvent aggregatedServiceAddedEvent, IServiceLocator serviceLocator)
        {
            _serviceLocator = serviceLocator ?? throw new ArgumentNullException(nameof(serviceLocator));
            _items = serviceLocator.LocateAll<T>(LocateBehavior.AllAllowNull).Where(item => item is not null).ToList();
            _aggregatedServiceAddedEvent = aggregatedServiceAddedEvent;
            aggregatedServiceAddedEvent?.Subscribe(OnAggregatedServiceAdded);
        }

        /// <summary>
        /// Stops following the implementations that modules add later.
        /// </summary>
        public void Dispose()
        {
            _aggregatedServiceAddedEvent?.Unsubscribe(OnAggregatedServiceAdded);
            _aggregatedServiceAddedEvent = null;
        }

        /// <summary>
        /// Gets the aggregated implementations, in registration order.
        /// </summary>
        protected IEnumerable<T> AggregatedServiceItems
        {
            get
            {
                lock (_lock)
                {
                    return _items.ToList();
                }
            }
        }

        /// <summary>
        /// Called with the implementations just added to the set; they are already part of
        /// <see cref="AggregatedServiceItems"/>.
        /// </summary>
        protected virtual void OnServicesAdded(IEnumerable<T> services)
        {
        }

        private void OnAggregatedServiceAdded(Type serviceType)
        {
            if (serviceType is not null && serviceType != typeof(T))
            {
                return;
            }

            List<T> added;
            lock (_lock)
            {
                var located = _serviceLocator.LocateAll<T>(LocateBehavior.AllAllowNull).Where(item => item is not null).ToList();
                added = located.Where(item => !_items.Any(known => ReferenceEquals(known, item) || known.GetType() == item.GetType())).ToList();
                if (added.Count == 0)
                {
                    return;
                }

                _items = _items.Concat(added).ToList();
            }

            OnServicesAdded(added);
        }
    }
}
