using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Cache;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Base of the <see cref="IIconResolver"/> implementations, holding their priority.
    /// </summary>
    public abstract class IconResolverBase : IIconResolver
    {
        /// <summary>
        /// Cache options for resolved icons: kept 10 minutes, and removed first when the cache is
        /// full.
        /// </summary>
        protected static InMemoryCacheEntryOptions LowPriorityCacheOptions =>
            new InMemoryCacheEntryOptions().SetAbsoluteExpiration(TimeSpan.FromMinutes(10)).SetPriority(InMemoryCacheItemPriority.Low);

        /// <summary>
        /// Initializes the resolver with its priority.
        /// </summary>
        protected IconResolverBase(int priority)
        {
            Priority = priority;
        }

        /// <inheritdoc />
        public int Priority { get; }

        /// <inheritdoc />
        public abstract Task<Icons?> ResolveAsync(object target);
    }
}
