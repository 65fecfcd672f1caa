namespace Lantedor.Mobile.Core.Container;

/// <summary>
/// Gives access to the application's container from code that is not built by it (views,
/// converters, platform classes). The container is created on first use and lives as long as the
/// application.
/// </summary>
public static class InstanceResolver
{
    private static readonly object Sync = new();
    private static DryIocContainerExtension _container;

    /// <summary>
    /// Gets the application's container.
    /// </summary>
    public static DryIocContainerExtension Container
    {
        get
        {
            lock (Sync)
            {
                return _container ??= new DryIocContainerExtension();
            }
        }
    }

    /// <summary>
    /// Gets the registry of the application's container.
    /// </summary>
    public static IContainerRegistry ContainerRegistry => Container;

    /// <summary>
    /// Gets the provider of the application's container.
    /// </summary>
    public static IContainerProvider ContainerProvider => Container;

    /// <summary>
    /// Resolves <typeparamref name="T"/> from the application's container.
    /// </summary>
    public static T Resolve<T>() => ContainerProvider.Resolve<T>();

    /// <summary>
    /// Resolves the service registered as <paramref name="serviceType"/> and gives it as <typeparamref name="T"/>.
    /// </summary>
    public static T Resolve<T>(Type serviceType) => ContainerProvider.Resolve<T>(serviceType);

    /// <summary>
    /// Replaces the application's container with <paramref name="container"/> (a new empty one
    /// when null).
    /// </summary>
    public static void SetContainer(DryIocContainerExtension container)
    {
        lock (Sync)
        {
            _container = container ?? new DryIocContainerExtension();
        }
    }
}
