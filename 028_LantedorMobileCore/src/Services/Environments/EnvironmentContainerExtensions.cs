using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.Core.Services.Environments
{
    /// <summary>
    /// Registering environments.
    /// </summary>
    public static class EnvironmentContainerExtensions
    {
        /// <summary>
        /// Registers <typeparamref name="TEnvironment"/> as one of the application's environments,
        /// under <paramref name="environment"/>'s name.
        /// </summary>
        public static IContainerRegistry RegisterEnvironment<TEnvironment>(this IContainerRegistry containerRegistry, CoreEnvironment environment)
            where TEnvironment : IEnvironment
            => containerRegistry.RegisterEnvironment<TEnvironment>(environment.ToString());

        /// <summary>
        /// Registers <typeparamref name="TEnvironment"/> as one of the application's environments,
        /// one instance kept under <paramref name="environmentId"/>; <see cref="IEnvironmentService"/>
        /// finds every environment so registered.
        /// </summary>
        public static IContainerRegistry RegisterEnvironment<TEnvironment>(this IContainerRegistry containerRegistry, string environmentId)
            where TEnvironment : IEnvironment
            => containerRegistry.RegisterSingleton(typeof(IEnvironment), typeof(TEnvironment), environmentId);
    }
}
