using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Events;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IIconResolverService"/> over the aggregated <see cref="IIconResolver"/>s.
    /// </summary>
    public sealed class IconResolverService : AggregatedService<IIconResolver>, IIconResolverService
    {
        /// <summary>
        /// Initializes the service over the aggregated resolvers.
        /// </summary>
        public IconResolverService(AggregatedServiceAddedEvent aggregatedServiceAddedEvent, IServiceLocator serviceLocator)
            : base(aggregatedServiceAddedEvent, serviceLocator)
        {
        }

        /// <inheritdoc />
        public async Task<Icons?> GetFirstIconAsync(object sender, object target)
        {
            if (target is null)
            {
                return null;
            }

            // Equal priorities keep their registration order.
            foreach (var resolver in AggregatedServiceItems.OrderByDescending(resolver => resolver.Priority).ToList())
            {
                var icon = await resolver.ResolveAsync(target).ConfigureAwait(false);
                if (icon.HasValue)
                {
                    return icon;
                }
            }

            return null;
        }
    }
}
