using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Gives value converters, which markup creates outside the container, the services they need.
    /// </summary>
    public static class ValueConverterExtensions
    {
        /// <summary>
        /// Resolves <typeparamref name="T"/> from the application's container.
        /// </summary>
        public static T GetService<T>(this IValueConverter converter) => InstanceResolver.Resolve<T>();
    }
}
