// Stands in for the DryIoc package (not served here): a small working container with the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DryIoc;

/// <summary>What Resolve does when the service cannot be resolved.</summary>
public enum IfUnresolved
{
    Throw,
    ReturnDefault,
    ReturnDefaultIfNotRegistered,
}

/// <summary>What Register does when the service already has a default registration.</summary>
public enum IfAlreadyRegistered
{
    AppendNotKeyed,
    Replace,
}

/// <summary>Lifetime of the instances a registration makes.</summary>
public interface IReuse
{
}

public static class Reuse
{
    private sealed class ReuseKind(string name) : IReuse
    {
        public override string ToString() => name;
    }

    public static readonly IReuse Transient = new ReuseKind(nameof(Transient));
    public static readonly IReuse Singleton = new ReuseKind(nameof(Singleton));
}

/// <summary>Registration kind: a plain service or a decorator that wraps the service registered before it.</summary>
public sealed class Setup
{
    private Setup()
    {
    }

    public static readonly Setup Default = new();
    public static readonly Setup Decorator = new();
}

/// <summary>Raised when a service cannot be registered or resolved.</summary>
public sealed class ContainerException(string message, Exception inner = null) : Exception(message, inner);

public interface IResolver
{
    object Resolve(Type serviceType, IfUnresolved ifUnresolved);

    object Resolve(Type serviceType, object serviceKey, IfUnresolved ifUnresolved, object[] args);

    IEnumerable<object> ResolveMany(Type serviceType);
}

public interface IRegistrator
{
    void Register(Type serviceType, Type implementationType, IReuse reuse = null, Setup setup = null,
        IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null);

    void RegisterDelegate(Type serviceType, Func<IResolverContext, object> factoryDelegate, IReuse reuse = null,
        Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null);

    void RegisterInstance(Type serviceType, object instance, IfAlreadyRegistered? ifAlreadyRegistered = null,
        object serviceKey = null);

    bool IsRegistered(Type serviceType, object serviceKey = null);
}

public interface IResolverContext : IResolver, IDisposable
{
}

public interface IContainer : IRegistrator, IResolverContext
{
}

/// <summary>
/// Constructor injection with the longest constructor whose parameters can all be resolved,
/// transient and singleton reuse, instances, delegates, keyed services, decorators, open generics,
/// and the wrappers IEnumerable/array, Func (with up to three arguments) and Lazy.
/// Unregistered concrete classes are built on request, with the reuse that
/// <see cref="ConcreteTypeReuse"/> picks (transient by default).
/// </summary>
public sealed class Container : IContainer
{
    private sealed class Factory
    {
        public Type ImplementationType;
        public Func<IResolverContext, object> Delegate;
        public bool IsSingleton;
        public bool HasValue;
        public object Value;
        public object Key;
    }

    private readonly object _sync = new();
    private readonly Dictionary<Type, List<Factory>> _registrations = new();
    private readonly Dictionary<Type, List<Factory>> _decorators = new();
    private readonly Dictionary<Type, Factory> _concreteFactories = new();
    private readonly List<IDisposable> _disposables = new();

    [ThreadStatic]
    private static HashSet<Factory> _resolving;

    /// <summary>Reuse of unregistered concrete types resolved on request; null means transient.</summary>
    public Func<Type, IReuse> ConcreteTypeReuse { get; set; }

    public void Register(Type serviceType, Type implementationType, IReuse reuse = null, Setup setup = null,
        IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null)
    {
        if (implementationType.IsAbstract || implementationType.IsInterface)
            throw new ContainerException($"Unable to register abstract {implementationType} for {serviceType}");
        Add(serviceType, new Factory { ImplementationType = implementationType, IsSingleton = reuse == Reuse.Singleton, Key = serviceKey },
            setup, ifAlreadyRegistered);
    }

    public void RegisterDelegate(Type serviceType, Func<IResolverContext, object> factoryDelegate, IReuse reuse = null,
        Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null)
        => Add(serviceType, new Factory { Delegate = factoryDelegate, IsSingleton = reuse == Reuse.Singleton, Key = serviceKey },
            setup, ifAlreadyRegistered);

    public void RegisterInstance(Type serviceType, object instance, IfAlreadyRegistered? ifAlreadyRegistered = null,
        object serviceKey = null)
        => Add(serviceType, new Factory { IsSingleton = true, HasValue = true, Value = instance, Key = serviceKey },
            null, ifAlreadyRegistered);

    public bool IsRegistered(Type serviceType, object serviceKey = null)
    {
        lock (_sync)
        {
            return _registrations.TryGetValue(serviceType, out var factories) && factories.Any(f => Equals(f.Key, serviceKey));
        }
    }

    public object Resolve(Type serviceType, IfUnresolved ifUnresolved) => Resolve(serviceType, null, ifUnresolved, null);

    public object Resolve(Type serviceType, object serviceKey, IfUnresolved ifUnresolved, object[] args)
    {
        if (TryResolve(serviceType, serviceKey, args, out var instance))
            return instance;
        if (ifUnresolved == IfUnresolved.Throw)
            throw new ContainerException($"Unable to resolve {serviceType}{(serviceKey == null ? "" : $" with key {serviceKey}")}");
        return null;
    }

    public IEnumerable<object> ResolveMany(Type serviceType)
    {
        List<Factory> factories;
        lock (_sync)
        {
            factories = _registrations.TryGetValue(serviceType, out var list) ? list.ToList() : new List<Factory>();
            if (factories.Count == 0 && serviceType.IsGenericType && _registrations.ContainsKey(serviceType.GetGenericTypeDefinition()))
                factories.Add(CloseOpenGeneric(serviceType, null));
        }

        return factories.Where(f => f != null).Select(f => Decorate(serviceType, Create(f, null))).ToList();
    }

    public void Dispose()
    {
        List<IDisposable> disposables;
        lock (_sync)
        {
            disposables = _disposables.ToList();
            _disposables.Clear();
        }

        foreach (var disposable in Enumerable.Reverse(disposables))
            disposable.Dispose();
    }

    /// <summary>
    /// When no IfAlreadyRegistered is given, a second default registration of the same service
    /// replaces the first here, as Replace would. DryIoc's default rule instead appends it
    /// (AppendNotKeyed).
    /// </summary>
    private void Add(Type serviceType, Factory factory, Setup setup, IfAlreadyRegistered? ifAlreadyRegistered)
    {
        lock (_sync)
        {
            var table = setup == Setup.Decorator ? _decorators : _registrations;
            if (!table.TryGetValue(serviceType, out var factories))
                table[serviceType] = factories = new List<Factory>();

            // A default registration replaces the previous default one unless asked to append; a
            // keyed one replaces only the registration with the same key.
            if (setup != Setup.Decorator && (factory.Key != null || ifAlreadyRegistered != IfAlreadyRegistered.AppendNotKeyed))
                factories.RemoveAll(f => Equals(f.Key, factory.Key));
            factories.Add(factory);
        }
    }

    private bool TryResolve(Type serviceType, object serviceKey, object[] args, out object instance)
    {
        instance = null;
        Factory factory = null;
        lock (_sync)
        {
            if (_registrations.TryGetValue(serviceType, out var factories))
                factory = factories.LastOrDefault(f => Equals(f.Key, serviceKey))
                          ?? (serviceKey == null ? factories.LastOrDefault(f => f.Key is DefaultKey) : null);
            if (factory == null && serviceKey == null && serviceType.IsGenericType
                && _registrations.ContainsKey(serviceType.GetGenericTypeDefinition()))
                factory = CloseOpenGeneric(serviceType, null);
        }

        if (factory != null)
        {
            instance = Decorate(serviceType, Create(factory, args));
            return true;
        }

        if (serviceKey != null)
            return false;

        if (TryResolveWrapper(serviceType, out instance))
            return true;

        // Any unregistered class that IsConcrete accepts is built on request here. A DryIoc
        // container with default rules throws for such a type unless its rules turn on concrete
        // type resolution.
        var concrete = GetConcreteFactory(serviceType);
        if (concrete == null)
            return false;

        instance = Decorate(serviceType, Create(concrete, args));
        return true;
    }

    private Factory GetConcreteFactory(Type type)
    {
        if (!IsConcrete(type))
            return null;

        lock (_sync)
        {
            if (!_concreteFactories.TryGetValue(type, out var factory))
            {
                factory = new Factory { ImplementationType = type, IsSingleton = ConcreteTypeReuse?.Invoke(type) == Reuse.Singleton };
                _concreteFactories[type] = factory;
            }

            return factory;
        }
    }

    private static bool IsConcrete(Type type)
        => type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
           && !typeof(Delegate).IsAssignableFrom(type) && !type.IsArray;

    private Factory CloseOpenGeneric(Type serviceType, object serviceKey)
    {
        var open = _registrations[serviceType.GetGenericTypeDefinition()].LastOrDefault(f => Equals(f.Key, serviceKey));
        if (open?.ImplementationType == null)
            return null;

        var closed = new Factory
        {
            ImplementationType = open.ImplementationType.MakeGenericType(serviceType.GetGenericArguments()),
            IsSingleton = open.IsSingleton,
            Key = serviceKey,
        };
        _registrations[serviceType] = new List<Factory> { closed };
        return closed;
    }

    private bool TryResolveWrapper(Type serviceType, out object instance)
    {
        instance = null;
        Type itemType = null;
        if (serviceType.IsArray)
            itemType = serviceType.GetElementType();
        else if (serviceType.IsGenericType)
        {
            var definition = serviceType.GetGenericTypeDefinition();
            var arguments = serviceType.GetGenericArguments();
            if (definition == typeof(IEnumerable<>) || definition == typeof(IList<>) || definition == typeof(ICollection<>)
                || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>))
                itemType = arguments[0];
            else if (definition == typeof(Lazy<>))
            {
                instance = typeof(Container).GetMethod(nameof(MakeLazy), BindingFlags.NonPublic | BindingFlags.Instance)!
                    .MakeGenericMethod(arguments).Invoke(this, null);
                return true;
            }
            else if (definition.FullName!.StartsWith("System.Func`", StringComparison.Ordinal) && arguments.Length <= 4)
            {
                var method = typeof(Container).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Single(m => m.Name == nameof(MakeFunc) && m.GetGenericArguments().Length == arguments.Length);
                instance = method.MakeGenericMethod(arguments).Invoke(this, null);
                return true;
            }
        }

        if (itemType == null)
            return false;

        var items = ResolveMany(itemType).ToList();
        var array = Array.CreateInstance(itemType, items.Count);
        for (var i = 0; i < items.Count; i++)
            array.SetValue(items[i], i);
        instance = array;
        return true;
    }

    private Lazy<T> MakeLazy<T>() => new(() => (T)Resolve(typeof(T), IfUnresolved.Throw));

    private Func<T> MakeFunc<T>() => () => (T)Resolve(typeof(T), IfUnresolved.Throw);

    private Func<A, T> MakeFunc<A, T>() => a => (T)Resolve(typeof(T), null, IfUnresolved.Throw, new object[] { a });

    private Func<A, B, T> MakeFunc<A, B, T>() => (a, b) => (T)Resolve(typeof(T), null, IfUnresolved.Throw, new object[] { a, b });

    private Func<A, B, C, T> MakeFunc<A, B, C, T>()
        => (a, b, c) => (T)Resolve(typeof(T), null, IfUnresolved.Throw, new object[] { a, b, c });

    private object Create(Factory factory, object[] args)
    {
        // Arguments passed through a Func wrapper always build a new instance.
        if (args is { Length: > 0 } && factory.ImplementationType != null)
            return Construct(factory.ImplementationType, args);

        if (!factory.IsSingleton)
            return CreateNew(factory, args);

        lock (factory)
        {
            if (!factory.HasValue)
            {
                factory.Value = CreateNew(factory, args);
                factory.HasValue = true;
                if (factory.Value is IDisposable disposable && !ReferenceEquals(disposable, this))
                    lock (_sync)
                        _disposables.Add(disposable);
            }

            return factory.Value;
        }
    }

    private object CreateNew(Factory factory, object[] args)
    {
        _resolving ??= new HashSet<Factory>();
        if (!_resolving.Add(factory))
            throw new ContainerException($"Recursive dependency detected while resolving {factory.ImplementationType}");
        try
        {
            return factory.Delegate != null ? factory.Delegate(this) : Construct(factory.ImplementationType, args);
        }
        finally
        {
            _resolving.Remove(factory);
        }
    }

    private object Decorate(Type serviceType, object instance)
    {
        List<Factory> decorators;
        lock (_sync)
        {
            if (!_decorators.TryGetValue(serviceType, out var list) || list.Count == 0)
                return instance;
            decorators = list.ToList();
        }

        foreach (var decorator in decorators)
        {
            var inner = instance;
            if (!decorator.IsSingleton)
            {
                instance = Construct(decorator.ImplementationType, new[] { inner }, serviceType);
                continue;
            }

            lock (decorator)
            {
                if (!decorator.HasValue)
                {
                    decorator.Value = Construct(decorator.ImplementationType, new[] { inner }, serviceType);
                    decorator.HasValue = true;
                }

                instance = decorator.Value;
            }
        }

        return instance;
    }

    private object Construct(Type implementationType, object[] args, Type decoratedServiceType = null)
    {
        var constructors = implementationType.GetConstructors();
        if (constructors.Length == 0)
            constructors = implementationType.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);

        var unresolved = new List<string>();
        // The constructor with the most parameters whose values can all be supplied wins, and
        // shorter ones are tried next. With default rules, DryIoc instead requires a single public
        // constructor and throws when a type has several.
        foreach (var constructor in constructors.OrderByDescending(c => c.GetParameters().Length))
        {
            var parameters = constructor.GetParameters();
            var values = new object[parameters.Length];
            var unusedArgs = args?.ToList() ?? new List<object>();
            var satisfied = true;
            for (var i = 0; i < parameters.Length && satisfied; i++)
            {
                var parameterType = parameters[i].ParameterType;
                var argIndex = unusedArgs.FindIndex(a => decoratedServiceType != null
                    ? parameterType == decoratedServiceType
                    : a != null && parameterType.IsInstanceOfType(a));
                if (argIndex >= 0)
                {
                    values[i] = unusedArgs[argIndex];
                    unusedArgs.RemoveAt(argIndex);
                }
                else if (CanResolve(parameterType, new HashSet<Type> { implementationType }))
                    values[i] = Resolve(parameterType, IfUnresolved.Throw);
                else if (parameters[i].HasDefaultValue)
                    values[i] = parameters[i].DefaultValue;
                else
                {
                    satisfied = false;
                    unresolved.Add($"{parameterType} {parameters[i].Name}");
                }
            }

            if (satisfied)
            {
                try
                {
                    return constructor.Invoke(values);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    throw new ContainerException($"{implementationType} constructor failed: {e.InnerException.Message}", e.InnerException);
                }
            }
        }

        throw new ContainerException($"Unable to find a constructor of {implementationType} whose parameters can all be resolved; unresolved: {string.Join(", ", unresolved)}");
    }

    private bool CanResolve(Type type, HashSet<Type> visiting)
    {
        lock (_sync)
        {
            if (_registrations.TryGetValue(type, out var factories) && factories.Any(f => f.Key == null || f.Key is DefaultKey))
                return true;
            if (type.IsGenericType && _registrations.ContainsKey(type.GetGenericTypeDefinition()))
                return true;
        }

        if (type.IsArray)
            return true;
        if (type.IsGenericType)
        {
            var definition = type.GetGenericTypeDefinition();
            if (definition == typeof(IEnumerable<>) || definition == typeof(IList<>) || definition == typeof(ICollection<>)
                || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>))
                return true;
            if (definition == typeof(Lazy<>) || definition.FullName!.StartsWith("System.Func`", StringComparison.Ordinal))
                return CanResolve(type.GetGenericArguments().Last(), visiting);
        }

        if (!IsConcrete(type) || !visiting.Add(type))
            return false;

        try
        {
            var constructors = type.GetConstructors();
            if (constructors.Length == 0)
                constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
            return constructors.Any(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, visiting)));
        }
        finally
        {
            visiting.Remove(type);
        }
    }
}

/// <summary>
/// Key of one of several default registrations of a service: each is resolved with the others,
/// and a plain resolve takes the last registered when no unkeyed one stands.
/// </summary>
public sealed record DefaultKey(int RegistrationOrder)
{
    public static DefaultKey Of(int registrationOrder) => new(registrationOrder);
}

/// <summary>Generic shortcuts over <see cref="IResolver"/>.</summary>
public static class Resolver
{
    public static object Resolve(this IResolver resolver, Type serviceType) => resolver.Resolve(serviceType, IfUnresolved.Throw);

    public static T Resolve<T>(this IResolver resolver, IfUnresolved ifUnresolved = IfUnresolved.Throw)
        => (T)resolver.Resolve(typeof(T), ifUnresolved);

    public static IEnumerable<T> ResolveMany<T>(this IResolver resolver) => resolver.ResolveMany(typeof(T)).Cast<T>();
}
