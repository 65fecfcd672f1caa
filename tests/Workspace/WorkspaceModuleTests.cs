/*
 * These tests check that workspace modules register services, components and pages only once the
 * proxied client raises its connected event, and that a licence option or a failed validity check
 * keeps a module from registering anything. CreateWorkspace builds a new DryIoc container for each
 * test, fills it with DispatchProxy clients and services, resolves the workspace and initializes
 * it with three module types. ConnectAsync then raises Connected and waits for ModulesLoaded. The
 * assertions inspect the container, the workspace's page list, its components and the navigation
 * registry.
 */
using System.Reflection;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Modules;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Pages;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;

namespace Lantedor.Tests.Workspace;

/// <summary>
/// Stands for the connected client: its licence and its connection events.
/// </summary>
public class FakeClient : DispatchProxy
{
    public LicenseDetails License { get; set; }
    /// <summary>
    /// Collects every handler added through the proxied interface's Connected event; Connect raises
    /// them all.
    /// </summary>
    public EventHandler<ConnectedEventArgs> ConnectedHandlers;

    /// <summary>
    /// DispatchProxy sends each interface member call here under its accessor name, so a property
    /// read arrives as get_X and an event subscription as add_X.
    /// </summary>
    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        switch (targetMethod.Name)
        {
            case "get_LicenseDetails": return License;
            case "add_Connected": ConnectedHandlers += (EventHandler<ConnectedEventArgs>)args[0]; return null;
            case "get_IsLoggedOn": return false;
        }

        // Any other value-type return gets a zero-initialized instance, such as false for bool or
        // 0 for int. The proxy unboxes the result, and null would throw for a value type; void and
        // reference-type returns get null.
        return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
    }

    /// <summary>
    /// The null-conditional call makes this do nothing if nothing has subscribed yet.
    /// </summary>
    public void Connect() => ConnectedHandlers?.Invoke(this, new ConnectedEventArgs(0));
}

/// <summary>
/// Answers every call with the default value of its type.
/// </summary>
public class NullService : DispatchProxy
{
    /// <summary>
    /// Uses the same default-value rule as FakeClient, with no members special-cased.
    /// </summary>
    protected override object Invoke(MethodInfo targetMethod, object[] args) =>
        targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
}

public interface IVideoOnlyService { }
public sealed class VideoOnlyService : IVideoOnlyService { }
public interface IFreeService { }
public sealed class FreeService : IFreeService { }
public sealed class OtherFreeService : IFreeService { }
public interface IInvalidService { }
public sealed class InvalidService : IInvalidService { }

public sealed class TestComponent : IComponent
{
    /// <summary>
    /// Each instance gets a fresh Guid, so two instances never share an id.
    /// </summary>
    public Guid UniqueId { get; } = Guid.NewGuid();
    public int Priority => 0;
    public void Dispose() { }
}

/// <summary>
/// The base receives Guid.Empty, but UniqueId is overridden, so the page is identified by the id
/// passed in.
/// </summary>
public sealed class TestPageDescriptor(Guid id) : PageDescriptor(Guid.Empty)
{
    public override Guid UniqueId => id;
    public override string Title => "Test";
    public override int Priority => 1;
    public override Type PageType => typeof(ContentPage);
}

/// <summary>
/// The tests pair this attribute with the licence's OmnicastFeaturesEnabled field: with false the
/// module registers nothing, and with true its service and page appear.
/// </summary>
[Licensable("VideoEnabled")]
public sealed class VideoModule(WorkspaceModuleParameters parameters) : WorkspaceModuleBase(parameters)
{
    /// <summary>
    /// Static, so the value is fixed for the whole test run, and the tests look the page up by it.
    /// </summary>
    public static readonly Guid PageId = Guid.NewGuid();

    protected override void OnRegisterTypes()
    {
        Register<IVideoOnlyService>(registry => registry.Register<IVideoOnlyService, VideoOnlyService>());
        RegisterPageDescriptor(new TestPageDescriptor(PageId));
    }
}

public sealed class FreeModule(WorkspaceModuleParameters parameters) : WorkspaceModuleBase(parameters)
{
    public static readonly Guid PageId = Guid.NewGuid();

    protected override void OnRegisterTypes()
    {
        // The first registration uses the default aggregate setting and the second passes false.
        // The test shows that ResolveMany yields both, while Resolve yields OtherFreeService.
        RegisterAggregatedService<IFreeService, FreeService>();
        RegisterAggregatedService<IFreeService, OtherFreeService>(aggregate: false);
        RegisterComponent<TestComponent>();
        RegisterPageDescriptor(new TestPageDescriptor(PageId));
    }
}

public sealed class InvalidModule(WorkspaceModuleParameters parameters) : WorkspaceModuleBase(parameters)
{
    protected override void OnRegisterTypes() => Register<IInvalidService>(registry => registry.Register<IInvalidService, InvalidService>());

    /// <summary>
    /// Reports the module as invalid, and the test expects IInvalidService to stay unregistered.
    /// </summary>
    protected override Task<bool> VerifyModuleValidityAsync() => Task.FromResult(false);
}

public sealed class WorkspaceModuleTests
{
    /// <summary>
    /// Builds licence details from a field set holding one boolean field.
    /// </summary>
    private static LicenseDetails License(bool videoEnabled)
    {
        var fields = new FieldObject();
        fields.LoadFields(new JObject { ["OmnicastFeaturesEnabled"] = videoEnabled });
        return new LicenseDetails(fields);
    }

    private static (DryIocContainerExtension Container, FakeClient Client, IWorkspace Workspace) CreateWorkspace(bool videoLicensed)
    {
        var container = new DryIocContainerExtension();
        var client = DispatchProxy.Create<IWorkspaceSecurityCenterClient, FakeClient>();
        // The cast works because DispatchProxy.Create returns an instance of a type derived from
        // FakeClient.
        var fake = (FakeClient)client;
        fake.License = License(videoLicensed);
        container.RegisterInstance(typeof(IWorkspaceSecurityCenterClient), client);
        container.RegisterInstance(typeof(IRoleFeatureService), DispatchProxy.Create<IRoleFeatureService, NullService>());
        container.RegisterInstance(typeof(IUserIdentityClaimsService), DispatchProxy.Create<IUserIdentityClaimsService, NullService>());
        container.RegisterInstance(typeof(IThreadService), new ThreadService());
        container.RegisterInstance(typeof(ILogger<Lantedor.Workspace.Workspace>), NullLogger<Lantedor.Workspace.Workspace>.Instance);
        // Resolved as a singleton, with its constructor dependencies taken from the instances
        // registered above.
        container.RegisterSingleton(typeof(IWorkspace), typeof(Lantedor.Workspace.Workspace));
        var workspace = container.Resolve<IWorkspace>();
        workspace.Initialize(
        [
            new ModuleInfo(typeof(VideoModule), ModuleInitializationMode.WhenAppCreated),
            new ModuleInfo(typeof(FreeModule), ModuleInitializationMode.WhenAppCreated),
            new ModuleInfo(typeof(InvalidModule), ModuleInitializationMode.WhenAppCreated),
        ]);
        return (container, fake, workspace);
    }

    private static async Task ConnectAsync(FakeClient client, IWorkspace workspace)
    {
        var loaded = new TaskCompletionSource();
        // Subscribing before Connect means a raise that happens synchronously inside Connect is
        // not missed. TrySetResult ignores any raise after the first.
        workspace.ModulesLoaded += (_, _) => loaded.TrySetResult();
        client.Connect();
        // Throws a TimeoutException if ModulesLoaded does not fire within ten seconds.
        await loaded.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task A_module_whose_licence_option_is_missing_is_not_loaded()
    {
        var (container, client, workspace) = CreateWorkspace(videoLicensed: false);

        await ConnectAsync(client, workspace);

        Assert.False(container.IsRegistered(typeof(IVideoOnlyService)));
        // The video page must be absent while the free module's page is present, so the licence
        // filters out only the gated module.
        Assert.DoesNotContain(workspace.Pages, page => page.UniqueId == VideoModule.PageId);
        Assert.Contains(workspace.Pages, page => page.UniqueId == FreeModule.PageId);
    }

    [Fact]
    public async Task A_module_whose_licence_option_is_on_is_loaded()
    {
        var (container, client, workspace) = CreateWorkspace(videoLicensed: true);

        await ConnectAsync(client, workspace);

        Assert.True(container.IsRegistered(typeof(IVideoOnlyService)));
        Assert.Contains(workspace.Pages, page => page.UniqueId == VideoModule.PageId);
    }

    [Fact]
    public async Task A_loaded_module_registers_its_services_components_and_pages_and_an_invalid_one_registers_nothing()
    {
        var (container, client, workspace) = CreateWorkspace(videoLicensed: false);

        await ConnectAsync(client, workspace);

        var freeServices = container.ResolveMany<IFreeService>().Select(service => service.GetType()).ToList();
        Assert.Contains(typeof(FreeService), freeServices);
        Assert.Contains(typeof(OtherFreeService), freeServices);
        Assert.IsType<OtherFreeService>(container.Resolve<IFreeService>());
        Assert.Single(workspace.Components.Get<TestComponent>());
        // The registry key is the Guid in "B" format, which puts braces around the hyphenated hex
        // digits, and it is uppercased before the lookup.
        Assert.True(container.NavigationRegistry.TryGetPageType(FreeModule.PageId.ToString("B").ToUpper(), out var pageType));
        Assert.Equal(typeof(ContentPage), pageType);
        Assert.False(container.IsRegistered(typeof(IInvalidService)));
    }
}
