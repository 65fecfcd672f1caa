using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services.FeatureFlags;

namespace Lantedor.Mobile.General;

/// <summary>
/// Registrations this module makes that the container has no single call for.
/// </summary>
internal static class ContainerRegistryExtensions
{
    /// <summary>
    /// Registers <typeparamref name="TService"/> as <typeparamref name="TEnabled"/> when
    /// <paramref name="featureFlag"/> is on, else as <typeparamref name="TDisabled"/>. The flag is
    /// read at each resolution, so a change applies to the instances made after it.
    /// </summary>
    public static IContainerRegistry RegisterFeatureFlagDependency<TService, TEnabled, TDisabled>(this IContainerRegistry containerRegistry, FeatureFlag featureFlag)
        where TEnabled : TService
        where TDisabled : TService
    {
        containerRegistry.Register(typeof(TEnabled), typeof(TEnabled));
        containerRegistry.Register(typeof(TDisabled), typeof(TDisabled));
        return containerRegistry.RegisterDelegate(typeof(TService), provider =>
            provider.Resolve<IFeatureFlagService>().IsFlagEnabled(featureFlag)
                ? provider.Resolve<TEnabled>()
                : provider.Resolve<TDisabled>());
    }
}
