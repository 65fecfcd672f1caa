using System.Collections.ObjectModel;
using System.Reflection;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Modules;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.ExternalActions;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Pages;
using Microsoft.Extensions.Logging;

namespace Lantedor.Workspace;

/// <summary>
/// Loads the modules handed to it each time the client connects. A module is loaded only when
/// the connected server's licence has the option its <see cref="LicensableAttribute"/> names,
/// the features its <see cref="FeatureAvailabilityAttribute"/>s name are enabled and the module
/// finds itself valid; its components and pages are then added to the workspace. They are taken
/// away when the client disconnects.
/// </summary>
public sealed class Workspace : IWorkspace, IDisposable
{
    private readonly IContainerRegistry _containerRegistry;
    private readonly IContainerProvider _containerProvider;
    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly IThreadService _threadService;
    private readonly ILogger<Workspace> _logger;
    private readonly List<ModuleInfo> _modules = new();
    private readonly Dictionary<Type, WorkspaceModuleBase> _registeredModules = new();
    private readonly SemaphoreSlim _loadLock = new(1, 1);
    private int _connectionCount;

    public Workspace(IContainerRegistry containerRegistry, IContainerProvider containerProvider,
        IWorkspaceSecurityCenterClient client, IThreadService threadService, ILogger<Workspace> logger)
    {
        _containerRegistry = containerRegistry;
        _containerProvider = containerProvider;
        _client = client;
        _threadService = threadService;
        _logger = logger;

        // The screens get the actions the modules offer through this service, whatever the context.
        _containerRegistry.Register(typeof(IExternalModuleActionService<>), typeof(ExternalModuleActionService<>));
        // The developer settings list the settings and flags declared as static members.
        _containerRegistry.Register(typeof(Data.IStaticPropertiesValueProvider), typeof(Data.StaticPropertiesValueProvider));
        // The map, camera presenter and thumbnail services that other parts take are registered by
        // the maps and video modules when they load; until then there is no map and no camera,
        // and those parts get none, as their checks for null expect.
        foreach (var service in new[] { typeof(Components.Maps.IMapService), typeof(ICameraPresenterService), typeof(IThumbnailService) })
        {
            _containerRegistry.RegisterDelegate(service, _ => null);
        }
    }

    /// <inheritdoc />
    public ObservableCollection<IPage> Pages { get; } = new();

    /// <inheritdoc />
    public ComponentCollection Components { get; } = new();

    /// <inheritdoc />
    public event EventHandler ModulesLoaded;

    /// <inheritdoc />
    public string DeviceId => (_client as IMobileDeviceRegistrationService)?.RegistrationInfo?.UniqueDeviceId;

    /// <inheritdoc />
    public string DeviceName => _containerProvider.Resolve<IDeviceInfoService>().Name;

    /// <inheritdoc />
    public string ApplicationVersion => _containerProvider.Resolve<IAppInfoService>().AppVersionString;

    /// <inheritdoc />
    public void Initialize(IEnumerable<ModuleInfo> modules)
    {
        _modules.AddRange(modules);
        _client.Connected += OnClientConnected;
        _client.Disconnected += OnClientDisconnected;

        if (_client.IsLoggedOn)
        {
            _ = LoadModulesAsync(_connectionCount);
        }
    }

    /// <summary>
    /// Loads, for the current connection, the modules the server allows, then raises
    /// <see cref="ModulesLoaded"/>.
    /// </summary>
    internal async Task LoadModulesAsync(int connection)
    {
        await _loadLock.WaitAsync().ConfigureAwait(false);
        try
        {
            await PublishFeaturesAsync().ConfigureAwait(false);

            foreach (var moduleInfo in _modules)
            {
                if (connection != _connectionCount)
                {
                    return;
                }

                try
                {
                    await LoadModuleAsync(moduleInfo).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "Module {module} could not be loaded", moduleInfo.ModuleType.Name);
                }
            }
        }
        finally
        {
            _loadLock.Release();
        }

        // The services that aggregate the modules' implementations pick up those just registered.
        _containerProvider.Resolve<AggregatedServiceAddedEvent>().Publish(null, false);

        // Raised on the main thread after the pages and components queued there were added.
        await _threadService.InvokeOnMainThreadAsync(() => ModulesLoaded?.Invoke(this, EventArgs.Empty)).ConfigureAwait(false);
    }

    /// <summary>
    /// Adds the components and pages of a loaded module.
    /// </summary>
    internal void AddModuleContent(WorkspaceModuleBase module)
    {
        var components = module.ComponentTypes.Select(ResolveComponent).Where(component => component != null).ToList();
        var claimsService = module.PageDescriptors.Count > 0 ? _containerProvider.Resolve<IUserIdentityClaimsService>() : null;
        var pages = module.PageDescriptors.Where(page => IsFeatureAvailable(page.GetType()) && page.VerifyAvailability(claimsService)).ToList();

        foreach (var page in pages.Where(page => page.PageType != null))
        {
            _containerRegistry.RegisterForNavigation(page.PageType, page.UniqueId.ToString("B").ToUpper());
        }

        _threadService.InvokeOnMainThread(() =>
        {
            components.Where(component => !Components.Contains(component)).ToList().ForEach(Components.Add);
            pages.Where(page => Pages.All(present => present.UniqueId != page.UniqueId)).ToList().ForEach(Pages.Add);
        });
    }

    /// <summary>
    /// Builds a component; one that needs a service of a module that isn't loaded (the map
    /// service, when the maps licence is refused) is left out, the rest of its module stays.
    /// </summary>
    private IComponent ResolveComponent(Type type)
    {
        try
        {
            return (IComponent)_containerProvider.Resolve(type);
        }
        catch (Exception exception)
        {
            _logger.LogInformation("Component {component} left out: {reason}", type.Name, exception.Message);
            return null;
        }
    }

    /// <summary>
    /// Tells whether the licence of the connected server has <paramref name="option"/>, one of the
    /// licence flags of <see cref="LicenseDetails"/>.
    /// </summary>
    internal static bool HasLicenseOption(LicenseDetails licenseDetails, string option)
    {
        var property = typeof(LicenseDetails).GetProperty(option, BindingFlags.Public | BindingFlags.Instance);
        return licenseDetails != null && property?.PropertyType == typeof(bool) && (bool)property.GetValue(licenseDetails);
    }

    public void Dispose()
    {
        _client.Connected -= OnClientConnected;
        _client.Disconnected -= OnClientDisconnected;
    }

    private async Task LoadModuleAsync(ModuleInfo moduleInfo)
    {
        var moduleType = moduleInfo.ModuleType;
        var license = moduleType.GetCustomAttribute<LicensableAttribute>();
        if (license != null && !HasLicenseOption(_client.LicenseDetails, license.LicenseOption))
        {
            _logger.LogInformation("Module {module} not loaded: the licence has no {option}", moduleType.Name, license.LicenseOption);
            return;
        }

        if (!IsFeatureAvailable(moduleType))
        {
            _logger.LogInformation("Module {module} not loaded: its feature is not enabled", moduleType.Name);
            return;
        }

        var firstLoad = !_registeredModules.TryGetValue(moduleType, out var module);
        module ??= (WorkspaceModuleBase)_containerProvider.Resolve(moduleType);

        if (!await module.IsValidAsync().ConfigureAwait(false))
        {
            _logger.LogInformation("Module {module} not loaded: not valid for this server", moduleType.Name);
            return;
        }

        if (firstLoad)
        {
            // A module's types are registered once; a later connection only brings its content back.
            _registeredModules[moduleType] = module;
            ((IModule)module).RegisterTypes(_containerRegistry);
            ((IModule)module).OnInitialized(_containerProvider);
        }
        else
        {
            AddModuleContent(module);
        }
    }

    /// <summary>
    /// Registers on the server the features of the modules that publish some, then reloads the
    /// features the server enables.
    /// </summary>
    private async Task PublishFeaturesAsync()
    {
        if (_client.FeatureManager is not FeatureManager featureManager)
        {
            return;
        }

        var descriptors = _modules
            .Select(moduleInfo => moduleInfo.ModuleType.GetCustomAttribute<FeaturePublishingAttribute>())
            .Where(attribute => attribute != null)
            .SelectMany(attribute => ((FeaturePublisherBase)Activator.CreateInstance(attribute.PublisherType)).FeatureDescriptors)
            .ToList();

        try
        {
            if (descriptors.Count > 0)
            {
                await featureManager.RegisterFeatures(descriptors).ConfigureAwait(false);
            }

            await featureManager.LoadFeaturesAsync().ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The features could not be published");
        }
    }

    private bool IsFeatureAvailable(Type type)
    {
        return type.GetCustomAttributes<FeatureAvailabilityAttribute>()
            .All(attribute => _client.FeatureManager?.IsEnabled(attribute.FeatureId) == true);
    }

    private void OnClientConnected(object sender, ConnectedEventArgs e)
    {
        var connection = Interlocked.Increment(ref _connectionCount);
        _ = LoadModulesAsync(connection);
    }

    private void OnClientDisconnected(object sender, DisconnectedEventArgs e)
    {
        Interlocked.Increment(ref _connectionCount);
        _threadService.InvokeOnMainThread(() =>
        {
            // One by one: the side menu follows the pages removed, not a reset of the list.
            Pages.ToList().ForEach(page => Pages.Remove(page));
            Components.Clear();
        });
    }
}
