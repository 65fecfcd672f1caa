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
        /// one instance kept under <paramref name="environment"/> itself, the key it is resolved by.
        /// </summary>
        public static IContainerRegistry RegisterEnvironment<TEnvironment>(this IContainerRegistry containerRegistry, CoreEnvironment environment)
            where TEnvironment : IEnvironment
        {
            containerRegistry.GetContainer().Register(typeof(IEnvironment), typeof(TEnvironment), DryIoc.Reuse.Singleton, serviceKey: environment);
            return containerRegistry;
        }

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
