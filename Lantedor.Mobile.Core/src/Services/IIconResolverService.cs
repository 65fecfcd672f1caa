using Lantedor.Client.Enums;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Finds the icon of an object among the registered <see cref="IIconResolver"/>s.
    /// </summary>
    public interface IIconResolverService
    {
        /// <summary>
        /// Asks the resolvers in order of priority and returns the first icon given for
        /// <paramref name="target"/>, or null when none has one.
        /// </summary>
        Task<Icons?> GetFirstIconAsync(object sender, object target);
    }
}
