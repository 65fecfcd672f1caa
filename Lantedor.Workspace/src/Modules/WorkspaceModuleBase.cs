using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Modules;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Pages;

namespace Lantedor.Workspace.Modules;

/// <summary>
/// Base of the modules that plug into the workspace. A module lists its registrations in
/// <see cref="OnRegisterTypes"/>; they are made in the container when the module is loaded, then
/// its components and pages are added to the workspace.
/// </summary>
public abstract class WorkspaceModuleBase : IModule
{
    private readonly List<Action<IContainerRegistry>> _registrations = new();
    private readonly List<Type> _componentTypes = new();
    private readonly List<IPage> _pageDescriptors = new();
    private bool _typesListed;

    protected WorkspaceModuleBase(WorkspaceModuleParameters parameters)
    {
        WorkspaceSecurityCenterClient = parameters.WorkspaceSecurityCenterClient;
        RoleFeatureService = parameters.RoleFeatureService;
    }

    /// <summary>
    /// Gets the client of the connected server.
    /// </summary>
    protected IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient { get; }

    /// <summary>
    /// Gets the features of the connected server's role.
    /// </summary>
    protected IRoleFeatureService RoleFeatureService { get; }

    /// <summary>
    /// Gets the types of the components the module adds to the workspace.
    /// </summary>
    internal IReadOnlyList<Type> ComponentTypes
    {
        get
        {
            ListTypes();
            return _componentTypes;
        }
    }

    /// <summary>
    /// Gets the pages the module adds to the workspace.
    /// </summary>
    internal IReadOnlyList<IPage> PageDescriptors
    {
        get
        {
            ListTypes();
            return _pageDescriptors;
        }
    }

    void IModule.RegisterTypes(IContainerRegistry containerRegistry)
    {
        ListTypes();
        foreach (var registration in _registrations)
        {
            registration(containerRegistry);
        }
    }

    void IModule.OnInitialized(IContainerProvider containerProvider)
    {
        OnInitialized(containerProvider);
        if (ComponentTypes.Count > 0 || PageDescriptors.Count > 0)
        {
            (containerProvider.Resolve<IWorkspace>() as Workspace)?.AddModuleContent(this);
        }
    }

    /// <summary>
    /// Tells whether the module can work with the connected server; a module that cannot is not
    /// loaded. Valid unless a module says otherwise.
    /// </summary>
    internal Task<bool> IsValidAsync() => VerifyModuleValidityAsync();

    /// <summary>
    /// Lists the module's registrations, components and pages.
    /// </summary>
    protected abstract void OnRegisterTypes();

    /// <summary>
    /// Called once the module's types are registered.
    /// </summary>
    protected virtual void OnInitialized(IContainerProvider containerProvider)
    {
    }

    /// <summary>
    /// Checks, once the module's registrations are listed, whether the module can work with the
    /// connected server.
    /// </summary>
    protected virtual Task<bool> VerifyModuleValidityAsync() => Task.FromResult(true);

    /// <summary>
    /// Adds a registration of <typeparamref name="T"/>, made by <paramref name="registration"/>.
    /// </summary>
    protected void Register<T>(Action<IContainerRegistry> registration)
    {
        _registrations.Add(registration);
    }

    /// <summary>
    /// Registers <typeparamref name="TImplementation"/> among the implementations of
    /// <typeparamref name="TService"/> resolved together. Without aggregation it is registered as
    /// the implementation of <typeparamref name="TService"/>, which a collection of the service
    /// also holds.
    /// </summary>
    protected void RegisterAggregatedService<TService, TImplementation>(bool aggregate = true, bool isSingleton = false)
        where TImplementation : TService
    {
        _registrations.Add(containerRegistry =>
        {
            if (aggregate)
            {
                containerRegistry.RegisterForAggregation(typeof(TService), typeof(TImplementation), isSingleton);
            }
            else if (isSingleton)
            {
                containerRegistry.RegisterSingleton(typeof(TService), typeof(TImplementation));
            }
            else
            {
                containerRegistry.Register(typeof(TService), typeof(TImplementation));
            }
        });
    }

    /// <summary>
    /// Adds the instance <paramref name="factory"/> makes to the implementations of
    /// <typeparamref name="TService"/> resolved together.
    /// </summary>
    protected void RegisterAggregatedService<TService>(Func<IContainerProvider, TService> factory)
    {
        _registrations.Add(containerRegistry => containerRegistry.RegisterForAggregation(factory));
    }

    /// <summary>
    /// Registers the component <typeparamref name="TComponent"/>; one instance of it is added to
    /// the workspace's components when the module is loaded.
    /// </summary>
    protected void RegisterComponent<TComponent>()
        where TComponent : IComponent
    {
        _registrations.Add(containerRegistry => containerRegistry.RegisterSingleton(typeof(TComponent), typeof(TComponent)));
        _componentTypes.Add(typeof(TComponent));
    }

    /// <summary>
    /// Adds <paramref name="page"/> to the workspace's pages when the module is loaded.
    /// </summary>
    protected void RegisterPageDescriptor(IPage page)
    {
        _pageDescriptors.Add(page);
    }

    private void ListTypes()
    {
        if (_typesListed)
        {
            return;
        }

        _typesListed = true;
        OnRegisterTypes();
    }
}
