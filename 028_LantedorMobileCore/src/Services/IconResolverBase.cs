using Lantedor.Client.Enums;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Base of the <see cref="IIconResolver"/> implementations, holding their priority.
    /// </summary>
    public abstract class IconResolverBase : IIconResolver
    {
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
