/*
 * Generic shorthands: each member turns its type arguments into Type objects, calls the matching
 * non-generic member and returns its result, so registrations stay chainable. The Resolve forms
 * cast the resolved object to the requested type.
 */
namespace Lantedor.Mobile.Core.Container;

/// <summary>
/// Generic forms of the <see cref="IContainerRegistry"/> and <see cref="IContainerProvider"/> members.
/// </summary>
public static class ContainerExtensions
{
    public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry containerRegistry)
        => containerRegistry.Register(typeof(TFrom), typeof(TTo));

    public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry containerRegistry, string name)
        => containerRegistry.Register(typeof(TFrom), typeof(TTo), name);

    public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry)
        => containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo));

    public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry, string name)
        => containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo), name);

    public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry containerRegistry, T instance)
        => containerRegistry.RegisterInstance(typeof(T), instance);

    /// <summary>
    /// The factory is wrapped so that a Func returning T fits the object-returning signature.
    /// Replace stays the default, so a second call for the same T takes the place of the first.
    /// </summary>
    public static IContainerRegistry RegisterDelegate<T>(this IContainerRegistry containerRegistry,
        Func<IContainerProvider, T> factory, IfAlreadyRegistered ifAlreadyRegistered = IfAlreadyRegistered.Replace)
        => containerRegistry.RegisterDelegate(typeof(T), containerProvider => factory(containerProvider), ifAlreadyRegistered);

    /// <summary>
    /// No singleton argument is passed, so the non-generic default of false applies and each
    /// resolution makes a new instance.
    /// </summary>
    public static IContainerRegistry RegisterForAggregation<TFrom, TTo>(this IContainerRegistry containerRegistry)
        => containerRegistry.RegisterForAggregation(typeof(TFrom), typeof(TTo));

    public static IContainerRegistry RegisterForAggregation<T>(this IContainerRegistry containerRegistry,
        Func<IContainerProvider, T> factory)
        => containerRegistry.RegisterForAggregation(typeof(T), containerProvider => factory(containerProvider));

    /// <summary>
    /// Three types: the service the single instance is resolved as, the aggregate it also joins,
    /// and the class that implements it.
    /// </summary>
    public static IContainerRegistry RegisterSingletonForAggregation<TService, TAggregate, TImplementation>(
        this IContainerRegistry containerRegistry)
        => containerRegistry.RegisterSingletonForAggregation(typeof(TService), typeof(TAggregate), typeof(TImplementation));

    public static IContainerRegistry Decorate<TService, TDecorator>(this IContainerRegistry containerRegistry)
        => containerRegistry.Decorate(typeof(TService), typeof(TDecorator));

    /// <summary>
    /// The same call as Decorate, with singleton set to true.
    /// </summary>
    public static IContainerRegistry DecorateSingleton<TService, TDecorator>(this IContainerRegistry containerRegistry)
        => containerRegistry.Decorate(typeof(TService), typeof(TDecorator), singleton: true);

    /// <summary>
    /// The Page constraint only checks at compile time. The type is then registered under the name
    /// like any other page.
    /// </summary>
    public static IContainerRegistry RegisterForNavigation<TPage>(this IContainerRegistry containerRegistry, string name)
        where TPage : Page
        => containerRegistry.RegisterForNavigation(typeof(TPage), name);

    public static IContainerRegistry RegisterForEventBroadcasting<TEvent>(this IContainerRegistry containerRegistry)
        => containerRegistry.RegisterForEventBroadcasting(typeof(TEvent));

    /// <summary>
    /// The cast throws InvalidCastException when the resolved object is not a T.
    /// </summary>
    public static T Resolve<T>(this IContainerProvider containerProvider)
        => (T)containerProvider.Resolve(typeof(T));

    /// <summary>
    /// Resolves the service registered as <paramref name="serviceType"/> and gives it as <typeparamref name="T"/>.
    /// </summary>
    public static T Resolve<T>(this IContainerProvider containerProvider, Type serviceType)
        => (T)containerProvider.Resolve(serviceType);

    /// <summary>
    /// The service key can be the name given to the named Register or RegisterSingleton forms.
    /// </summary>
    public static T Resolve<T>(this IContainerProvider containerProvider, object[] args, object serviceKey)
        => (T)containerProvider.Resolve(typeof(T), args, serviceKey);

    /// <summary>
    /// Cast&lt;T&gt; is lazy: each element is cast only while the sequence is enumerated, and a
    /// mismatching one throws at that point.
    /// </summary>
    public static IEnumerable<T> ResolveMany<T>(this IContainerProvider containerProvider)
        => containerProvider.ResolveMany(typeof(T)).Cast<T>();
}
