using DryIoc;
using IContainer = DryIoc.IContainer;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Navigation;
using DryIocContainer = DryIoc.Container;

namespace Lantedor.Mobile.Core.Container;

/// <summary>
/// The application's container: <see cref="IContainerRegistry"/> and <see cref="IContainerProvider"/>
/// over a DryIoc container. Unregistered concrete classes are resolved on request, transient,
/// except events, which are shared so that publishers and subscribers meet.
/// </summary>
public sealed class DryIocContainerExtension : IContainerRegistry, IContainerProvider
{
    private readonly DryIocContainer _container;
    private int _aggregatedRegistrations;

    /// <summary>
    /// Creates an empty container that resolves itself as <see cref="IContainerProvider"/>,
    /// <see cref="IContainerRegistry"/> and DryIoc's <see cref="IContainer"/>, and keeps the pages
    /// registered for navigation in a <see cref="NavigationRegistry"/>.
    /// </summary>
    public DryIocContainerExtension()
    {
        _container = new DryIocContainer { ConcreteTypeReuse = type => IsEventType(type) ? Reuse.Singleton : Reuse.Transient };
        NavigationRegistry = new NavigationRegistry();
        _container.RegisterInstance(typeof(IContainerProvider), this);
        _container.RegisterInstance(typeof(IContainerRegistry), this);
        _container.RegisterInstance(typeof(IContainer), _container);
        _container.RegisterInstance(typeof(IResolverContext), _container);
        _container.RegisterInstance(typeof(NavigationRegistry), NavigationRegistry);
    }

    /// <summary>
    /// Gets the names the pages were registered for navigation under.
    /// </summary>
    public NavigationRegistry NavigationRegistry { get; }

    public IContainerRegistry Register(Type from, Type to) => Register(from, to, null, Reuse.Transient);

    public IContainerRegistry Register(Type from, Type to, string name) => Register(from, to, name, Reuse.Transient);

    public IContainerRegistry RegisterSingleton(Type from, Type to) => Register(from, to, null, Reuse.Singleton);

    public IContainerRegistry RegisterSingleton(Type from, Type to, string name) => Register(from, to, name, Reuse.Singleton);

    public IContainerRegistry RegisterInstance(Type type, object instance)
    {
        _container.RegisterInstance(type, instance);
        return this;
    }

    public IContainerRegistry RegisterDelegate(Type type, Func<IContainerProvider, object> factory,
        IfAlreadyRegistered ifAlreadyRegistered = IfAlreadyRegistered.Replace)
    {
        _container.RegisterDelegate(type, _ => factory(this), ifAlreadyRegistered: ifAlreadyRegistered == IfAlreadyRegistered.AppendNotKeyed
            ? DryIoc.IfAlreadyRegistered.AppendNotKeyed
            : DryIoc.IfAlreadyRegistered.Replace);
        return this;
    }

    public IContainerRegistry RegisterForAggregation(Type from, Type to, bool singleton = false)
    {
        _container.Register(from, to, singleton ? Reuse.Singleton : Reuse.Transient, serviceKey: NextAggregationKey());
        return this;
    }

    public IContainerRegistry RegisterForAggregation(Type type, Func<IContainerProvider, object> factory)
    {
        _container.RegisterDelegate(type, _ => factory(this), serviceKey: NextAggregationKey());
        return this;
    }

    public IContainerRegistry RegisterSingletonForAggregation(Type service, Type aggregate, Type implementation)
    {
        _container.Register(service, implementation, Reuse.Singleton);
        // The aggregated entry resolves the service, so both give the same (decorated) instance.
        _container.RegisterDelegate(aggregate, resolver => resolver.Resolve(service, IfUnresolved.Throw),
            serviceKey: NextAggregationKey());
        return this;
    }

    public IContainerRegistry Decorate(Type service, Type decorator, bool singleton = false)
    {
        _container.Register(service, decorator, singleton ? Reuse.Singleton : Reuse.Transient, Setup.Decorator);
        return this;
    }

    public IContainerRegistry RegisterForNavigation(Type pageType, string name)
    {
        _container.Register(pageType, pageType, Reuse.Transient);
        NavigationRegistry.Register(name, pageType);
        return this;
    }

    public IContainerRegistry RegisterForEventBroadcasting(Type eventType)
    {
        _container.Register(eventType, eventType, Reuse.Singleton);
        return this;
    }

    public bool IsRegistered(Type type) => _container.IsRegistered(type);

    public IContainer GetContainer() => _container;

    public object Resolve(Type type) => _container.Resolve(type, IfUnresolved.Throw);

    public object Resolve(Type type, object[] args, object serviceKey)
        => _container.Resolve(type, serviceKey, IfUnresolved.Throw, args);

    public IEnumerable<object> ResolveMany(Type type) => _container.ResolveMany(type);

    private IContainerRegistry Register(Type from, Type to, string name, IReuse reuse)
    {
        _container.Register(from, to, reuse, serviceKey: name);
        return this;
    }

    /// <summary>
    /// Events are the classes deriving from <see cref="BroadcastEventBase"/>.
    /// </summary>
    private static bool IsEventType(Type type) => typeof(BroadcastEventBase).IsAssignableFrom(type);

    /// <summary>
    /// Key of one aggregated registration: unique, so aggregated registrations never replace each
    /// other; a default key, so the last one answers a plain resolve of its service.
    /// </summary>
    private DefaultKey NextAggregationKey() => DefaultKey.Of(Interlocked.Increment(ref _aggregatedRegistrations));
}
