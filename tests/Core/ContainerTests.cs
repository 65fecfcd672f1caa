/*
 * Tests the DryIoc-based container extension. It covers lifetimes, aggregated registrations,
 * constructor selection, decorators, Func factories, unresolved services, keys and open generics.
 * The nested types are minimal fixtures: Greeter implements both interfaces, Consumer offers
 * several constructors, and Labelled needs a string that no registration provides. Each test
 * starts from a new container.
 */
using DryIoc;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;

namespace Lantedor.Tests.Core;

public sealed class ContainerTests
{
    public interface IGreeter { string Greet(); }
    public interface ISettings { }
    public sealed class Greeter : IGreeter, ISettings { public string Greet() => "hello"; }
    public sealed class OtherGreeter : IGreeter { public string Greet() => "other"; }
    public sealed class LoudGreeter(IGreeter inner) : IGreeter { public string Greet() => inner.Greet().ToUpperInvariant(); }
    public interface IMissing { }

    /// <summary>
    /// If the container chose the constructor needing IMissing, which is never registered, its body
    /// would throw and fail the test.
    /// </summary>
    public sealed class Consumer
    {
        public Consumer() { }
        public Consumer(IGreeter greeter, IEnumerable<ISettings> settings) { Greeter = greeter; Settings = settings.ToList(); }
        public Consumer(IGreeter greeter, IMissing missing) => throw new InvalidOperationException("not resolvable");
        public IGreeter Greeter { get; }
        public List<ISettings> Settings { get; }
    }

    /// <summary>
    /// No registration supplies the string, so this can only be built through a Func that takes the
    /// label.
    /// </summary>
    public sealed class Labelled(string label, IGreeter greeter)
    {
        public string Label { get; } = label;
        public IGreeter Greeter { get; } = greeter;
    }

    /// <summary>
    /// An empty event type, used to check that events resolve as one shared instance without being
    /// registered.
    /// </summary>
    public sealed class SampleEvent : BroadcastEvent<int> { }

    [Fact]
    public void Singletons_are_shared_transients_are_not_and_the_last_registration_wins()
    {
        var container = new DryIocContainerExtension();
        container.RegisterSingleton<IGreeter, Greeter>();
        container.Register<ISettings, Greeter>();

        Assert.Same(container.Resolve<IGreeter>(), container.Resolve<IGreeter>());
        Assert.NotSame(container.Resolve<ISettings>(), container.Resolve<ISettings>());

        container.Register<IGreeter, OtherGreeter>();
        Assert.Equal("other", container.Resolve<IGreeter>().Greet());
        // Registering IGreeter again replaces the earlier registration instead of adding one.
        Assert.Single(container.ResolveMany<IGreeter>());
    }

    [Fact]
    public void Aggregated_registrations_add_up_and_share_the_singleton_of_their_service()
    {
        var container = new DryIocContainerExtension();
        // Greeter becomes the IGreeter singleton and is also added to the ISettings collection as
        // that same instance.
        container.RegisterSingletonForAggregation<IGreeter, ISettings, Greeter>();
        // A delegate returning null still adds an entry, which resolves to null.
        container.RegisterForAggregation<ISettings>(_ => null);
        container.RegisterForAggregation<ISettings, Greeter>();

        var settings = container.ResolveMany<ISettings>().ToList();

        // The entries come in registration order: the shared singleton, the null entry, then a new
        // Greeter.
        Assert.Equal(3, settings.Count);
        Assert.Same(container.Resolve<IGreeter>(), settings[0]);
        Assert.Null(settings[1]);
        // Only aggregated registrations exist for ISettings: the last one answers a plain resolve,
        // as a service registered only for aggregation is taken alone (the tile templates).
        Assert.NotSame(settings[0], Assert.IsType<Greeter>(container.Resolve<ISettings>()));
    }

    [Fact]
    public void Constructor_injection_picks_the_longest_resolvable_constructor_and_decorators_wrap()
    {
        var container = new DryIocContainerExtension();
        container.RegisterSingleton<IGreeter, Greeter>();
        container.RegisterForAggregation<ISettings, Greeter>();
        // The decorator wraps the Greeter singleton, so consumers get LoudGreeter, which
        // upper-cases the greeting.
        container.DecorateSingleton<IGreeter, LoudGreeter>();

        var consumer = container.Resolve<Consumer>();

        Assert.Equal("HELLO", consumer.Greeter.Greet());
        // The settings parameter receives the one aggregated ISettings registration.
        Assert.Single(consumer.Settings);

        // The Func supplies the label when it is called, and the container fills in the greeter.
        // That greeter is the same decorated singleton the consumer got.
        var labelled = container.Resolve<Func<string, Labelled>>()("front door");
        Assert.Equal("front door", labelled.Label);
        Assert.Same(consumer.Greeter, labelled.Greeter);
    }

    [Fact]
    public void Unresolved_services_throw_or_give_null_as_asked_and_events_are_shared()
    {
        var container = new DryIocContainerExtension();

        Assert.Throws<ContainerException>(() => container.Resolve<IMissing>());
        // The underlying DryIoc container, asked with ReturnDefault, gives null instead of
        // throwing.
        Assert.Null(container.GetContainer().Resolve(typeof(IMissing), IfUnresolved.ReturnDefault));
        Assert.Throws<ContainerException>(() => container.Resolve<Labelled>());

        Assert.Same(container.Resolve<SampleEvent>(), container.Resolve<SampleEvent>());
        // Concrete classes resolve without registration and are new on each resolve. SampleEvent
        // is the exception: it is shared.
        Assert.NotSame(container.Resolve<Greeter>(), container.Resolve<Greeter>());
        Assert.Same(container, container.Resolve<IContainerProvider>());
    }

    [Fact]
    public void Keyed_registrations_resolve_by_key_and_open_generics_close()
    {
        var container = new DryIocContainerExtension();
        container.Register<IGreeter, Greeter>("first");
        container.Register<IGreeter, OtherGreeter>("second");
        container.Register(typeof(IList<>), typeof(List<>));

        // The first argument is null and the second is the key.
        Assert.Equal("other", container.Resolve<IGreeter>(null, "second").Greet());
        // With only keyed registrations, an unkeyed resolve throws.
        Assert.Throws<ContainerException>(() => container.Resolve<IGreeter>());
        // The open generic registration is closed over int when resolved.
        Assert.IsType<List<int>>(container.Resolve<IList<int>>());
    }
}
