using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IServiceLocator"/> over the application's container.
    /// </summary>
    public sealed class ServiceLocator : IServiceLocator
    {
        private readonly IContainerProvider _containerProvider;

        public ServiceLocator(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
        }

        /// <summary>
        /// With <see cref="LocateBehavior.AllAllowNull"/>, a registration that fails to resolve leaves
        /// nothing rather than throwing.
        /// </summary>
        public IEnumerable<T> LocateAll<T>(LocateBehavior behavior = LocateBehavior.All)
        {
            if (behavior == LocateBehavior.All)
            {
                return _containerProvider.ResolveMany<T>().ToList();
            }

            try
            {
                return _containerProvider.ResolveMany(typeof(T)).OfType<T>().ToList();
            }
            catch (Exception)
            {
                return Enumerable.Empty<T>();
            }
        }
    }
}
