namespace Lantedor.Mobile.Core.Container;

/// <summary>
/// Registers the services of the application's container. A registration of a service already
/// registered replaces it, unless it is made for aggregation: aggregated registrations add up and
/// are resolved together as a collection of the service.
/// </summary>
public interface IContainerRegistry
{
    /// <summary>
    /// Registers <paramref name="to"/> as <paramref name="from"/>; each resolution makes a new instance.
    /// </summary>
    IContainerRegistry Register(Type from, Type to);

    /// <summary>
    /// Registers <paramref name="to"/> as <paramref name="from"/> under the key <paramref name="name"/>.
    /// </summary>
    IContainerRegistry Register(Type from, Type to, string name);

    /// <summary>
    /// Registers <paramref name="to"/> as <paramref name="from"/>; every resolution gets the same instance.
    /// </summary>
    IContainerRegistry RegisterSingleton(Type from, Type to);

    /// <summary>
    /// Registers the single instance of <paramref name="to"/> as <paramref name="from"/> under the key <paramref name="name"/>.
    /// </summary>
    IContainerRegistry RegisterSingleton(Type from, Type to, string name);

    /// <summary>
    /// Registers an existing <paramref name="instance"/> as <paramref name="type"/>.
    /// </summary>
    IContainerRegistry RegisterInstance(Type type, object instance);

    /// <summary>
    /// Registers a factory called on each resolution of <paramref name="type"/>.
    /// </summary>
    IContainerRegistry RegisterDelegate(Type type, Func<IContainerProvider, object> factory,
        IfAlreadyRegistered ifAlreadyRegistered = IfAlreadyRegistered.Replace);

    /// <summary>
    /// Adds <paramref name="to"/> to the implementations of <paramref name="from"/> resolved together.
    /// </summary>
    IContainerRegistry RegisterForAggregation(Type from, Type to, bool singleton = false);

    /// <summary>
    /// Adds the instance <paramref name="factory"/> makes to the implementations of <paramref name="type"/> resolved together.
    /// </summary>
    IContainerRegistry RegisterForAggregation(Type type, Func<IContainerProvider, object> factory);

    /// <summary>
    /// Registers the single instance of <paramref name="implementation"/> as <paramref name="service"/> and adds that
    /// same instance to the implementations of <paramref name="aggregate"/> resolved together.
    /// </summary>
    IContainerRegistry RegisterSingletonForAggregation(Type service, Type aggregate, Type implementation);

    /// <summary>
    /// Wraps the registration of <paramref name="service"/> made before: resolving it gives a
    /// <paramref name="decorator"/> built around the previous instance.
    /// </summary>
    IContainerRegistry Decorate(Type service, Type decorator, bool singleton = false);

    /// <summary>
    /// Makes <paramref name="pageType"/> the page that navigation to <paramref name="name"/> shows.
    /// </summary>
    IContainerRegistry RegisterForNavigation(Type pageType, string name);

    /// <summary>
    /// Registers the event <paramref name="eventType"/> as a single instance shared by every publisher and subscriber.
    /// </summary>
    IContainerRegistry RegisterForEventBroadcasting(Type eventType);

    /// <summary>
    /// Gets whether <paramref name="type"/> has a default registration.
    /// </summary>
    bool IsRegistered(Type type);

    /// <summary>
    /// Gets the underlying container.
    /// </summary>
    DryIoc.IContainer GetContainer();
}
