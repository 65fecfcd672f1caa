using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;

namespace Lantedor.Mobile.Core;

/// <summary>
/// Base of the application: on creation it registers its types on the application's container,
/// loads its modules, then calls <see cref="OnInitialized"/>, where the application sets its main
/// page. Going to sleep and resuming are published as <see cref="AppLifeCycleEvent"/>, so pages
/// and services follow them.
/// </summary>
public abstract class ApplicationBase : Application
{
    protected ApplicationBase()
    {
        ContainerRegistry = InstanceResolver.ContainerRegistry;
        ContainerProvider = InstanceResolver.ContainerProvider;

        RegisterTypes(ContainerRegistry);
        InitializeModules();
        OnInitialized();
    }

    /// <summary>
    /// Gets the registry of the application's container.
    /// </summary>
    protected IContainerRegistry ContainerRegistry { get; }

    /// <summary>
    /// Gets the provider of the application's container.
    /// </summary>
    protected IContainerProvider ContainerProvider { get; }

    /// <summary>
    /// Registers the application's own types, before the modules are loaded.
    /// </summary>
    protected virtual void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    /// <summary>
    /// Loads the application's modules.
    /// </summary>
    protected virtual void InitializeModules()
    {
    }

    /// <summary>
    /// Called once the types are registered and the modules loaded.
    /// </summary>
    protected virtual void OnInitialized()
    {
    }

    /// <summary>
    /// Publishes <see cref="AppLifeCycleStep.Sleep"/> and waits for its subscribers.
    /// </summary>
    protected override void OnSleep()
    {
        base.OnSleep();
        ContainerProvider.Resolve<AppLifeCycleEvent>().Publish(AppLifeCycleStep.Sleep, false);
    }

    /// <summary>
    /// Publishes <see cref="AppLifeCycleStep.Resume"/> and waits for its subscribers.
    /// </summary>
    protected override void OnResume()
    {
        base.OnResume();
        ContainerProvider.Resolve<AppLifeCycleEvent>().Publish(AppLifeCycleStep.Resume, false);
    }
}
