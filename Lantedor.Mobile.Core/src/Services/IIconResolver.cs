using Lantedor.Client.Enums;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Gives the icon of the objects it knows; modules register theirs for aggregation.
    /// </summary>
    public interface IIconResolver
    {
        /// <summary>
        /// Gets the priority: resolvers of higher priority are asked first.
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// Gets the icon of <paramref name="target"/>, or null when this resolver has none for it.
        /// </summary>
        Task<Icons?> ResolveAsync(object target);
    }
}
