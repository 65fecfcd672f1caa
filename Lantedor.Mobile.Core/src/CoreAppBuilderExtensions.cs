using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Modules;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Navigation;

namespace Lantedor.Mobile.Core;

/// <summary>
/// Startup wiring of the core layer.
/// </summary>
public static partial class CoreAppBuilderExtensions
{
    /// <summary>
    /// Registers the core services on <paramref name="containerRegistry"/>: navigation, modules,
    /// then those of the other core parts.
    /// </summary>
    public static MauiAppBuilder UseMobileCore(this MauiAppBuilder builder, IContainerRegistry containerRegistry)
    {
        // One navigation service serves both interfaces, so the root set through IGenNavigation is
        // the one INavigationService navigates on.
        containerRegistry.RegisterSingleton<NavigationService, NavigationService>();
        containerRegistry.RegisterDelegate<INavigationService>(containerProvider => containerProvider.Resolve<NavigationService>());
        containerRegistry.RegisterDelegate<IGenNavigation>(containerProvider => containerProvider.Resolve<NavigationService>());
        containerRegistry.RegisterSingleton<IModuleManager, ModuleManager>();

        RegisterCoreMvvm(containerRegistry);
        RegisterCoreServices(containerRegistry);
        return builder;
    }

    /// <summary>
    /// Registrations of the MVVM, command and event parts of the core layer.
    /// </summary>
    static partial void RegisterCoreMvvm(IContainerRegistry containerRegistry);

    /// <summary>
    /// Registrations of the service parts of the core layer.
    /// </summary>
    static partial void RegisterCoreServices(IContainerRegistry containerRegistry);
}
