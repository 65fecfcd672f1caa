/*
 * Hosts the application: it builds the service graph at startup, shows the main page and reacts to
 * the lifecycle and to the connection changes of a security-center client. InitializeModules calls
 * CreateWorkspace, which picks one of two client implementations, registers it under many
 * interfaces, builds LogonService from it and initializes the workspace. OnInitialized then uses
 * those fields through null-forgiving access, so CreateWorkspace must have run before it. When the
 * client connects, its events start sign-in work on the main thread, threat-level colouring,
 * row-size resources and the secure background; when it disconnects, the resources go back to
 * their defaults and the secure background is re-enabled.
 */
using System.Globalization;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Web;
using Lantedor.Client;
using Lantedor.Media.Gateway.Client;
using Lantedor.Mobile.Core.Modules;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.ApplicationCenter;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Network;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Core.Services.SecureBackground;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Template;
using Lantedor.Resources;
using Lantedor.Resources.Images;
using Lantedor.SecurityCenterMobile.Common.Events;
using Lantedor.SecurityCenterMobile.Common.Models;
using Lantedor.SecurityCenterMobile.Common.Services;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace.Services.Horizon;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Toolbar = Lantedor.Mobile.UI.Components.Toolbar;

namespace Lantedor.SecurityCenterMobile.Common;

public partial class App : ApplicationBase, IDiagnosticHost
{
    #region Fields

    /// <summary>
    /// Starts as Portrait, so a first report of Portrait counts as no change and sends no analytics
    /// event.
    /// </summary>
    private DisplayOrientation _currentDisplayOrientation = DisplayOrientation.Portrait;
    private LogonService? _logonService;
    private INavigationService? _navigationService;
    private IOidcClientSignInService? _oidcClientSignInService;
    private ISecureBackgroundService? _secureBackgroundService;
    private ILogonPersistentSettings? _logonPersistentSettings;
    private IApplicationPersistentSettings? _applicationPersistentSettings;
    private IAnalyticsService? _analyticsService;
    /// <summary>
    /// Set only in CreateWorkspace; until then DiagnosticTracer below returns null.
    /// </summary>
    private IWorkspaceSecurityCenterClient? _scClient;
    private IWorkspace? _workspace;
    private ILogger? _logger;
    private IRoleAdvancedSettingsService? _roleAdvancedSettingsService;

    #endregion

    #region Public methods

    /// <inheritdoc />
    public IDiagnosticTracer? DiagnosticTracer => _scClient?.DiagnosticTracer;

    #endregion

    #region Constructor

    /// <summary>
    /// The discarded task runs the REST connection's static constructor on a pool thread, so its
    /// cost is paid before first use and not on the UI thread; because the task is not awaited,
    /// nothing here observes an exception it throws.
    /// </summary>
    public App()
    {
        // Run the REST connection static initialization in the background
        _ = Task.Run(PreInitializeAsync);
    }

    #endregion

    #region Override methods

    protected override void OnInitialized()
    {
        // InitializeComponent and the theme setup come after base initialization, so the XAML and
        // theme colours are in place before the pages below are built.
        base.OnInitialized();
        InitializeComponent();
        InitializeTheme();

        _logger = InstanceResolver.Resolve<ILogger<App>>();
        // Drops Debug-level diagnostic entries whose message contains "Executing queued feedback";
        // entries at any other severity with that text still pass.
        DiagnosticTracer.AddDisallowedDiagnosticsFilter(x =>
            x.LogSeverity == "Debug" && x.Message.Contains("Executing queued feedback"));

        // _logonService is created in CreateWorkspace, so this line depends on module
        // initialization having already run.
        _logonService!.Initialize(ContainerProvider);

        // The HORIZON preprocessor symbol selects which pair of platform keys goes to
        // AppCenterHelper: one Android key and one iOS key.
        var preProcessorSymbolService = ContainerProvider.Resolve<IPreProcessorSymbolService>();
        var isHorizon = preProcessorSymbolService.IsDefined("HORIZON");
        var androidKey = isHorizon ? "<horizon-android-app-center-secret>" : "<android-app-center-secret>";
        var iosKey = isHorizon ? "<horizon-ios-app-center-secret>" : "<ios-app-center-secret>";
        AppCenterHelper.Initialize(androidKey, iosKey);

        // Analytics is switched on only when the user has opted into the improvement program;
        // nothing here turns it off when the user has not opted in.
        if (_applicationPersistentSettings.IsLantedorImprovementProgram)
        {
            ContainerProvider.Resolve<IAnalyticsService>().SetIsEnabled(true);
        }

        // Every missing-field report from the field objects is passed to the client's diagnostic
        // tracer through OnFieldMissingOccurred.
        FieldObject.FieldMissingOccurred += OnFieldMissingOccurred;

        // Hooks connect and disconnect before the first page is shown, so a sign-in started from
        // the startup page is not missed.
        SubscribeSecurityCenterClient();

        // Load the push notification token from the persistent settings
        ContainerProvider.Resolve<IPushNotificationTokenService>().LoadTokenAsync().FireAndForget();

        // The flyout presenter and the navigation service both receive the same MainAppPage
        // instance before it becomes MainPage, so they all work on one navigation stack.
        var flyoutPresenter = InstanceResolver.Resolve<IFlyoutPresenter>();
        var navigation = InstanceResolver.Resolve<IGenNavigation>();
        var mainPage = new MainAppPage();

        flyoutPresenter.SetFlyoutPage(mainPage);
        navigation.InitWithRootNavigation(mainPage.MainNavigation);
        MainPage = mainPage;

        ImageResourcesInitializer.ForceModuleToLoadIntoAssembly();
    }

    /// <inheritdoc />
    protected override void OnResume()
    {
        try
        {
            base.OnResume();
        }
        catch (Exception ex)
        {
            _logger!.LogError(ex, "An error has occurred while resuming pages");
        }
    }

    /// <inheritdoc />
    protected override void OnSleep()
    {
        try
        {
            base.OnSleep();
        }
        catch (Exception ex)
        {
            _logger!.LogError(ex, "Error while putting application to sleep");
        }
    }

    /// <summary>
    /// Sends an analytics event only when three things hold: the user has opted in, the orientation
    /// has really changed, and the current page's view model supports landscape.
    /// </summary>
    private void OnDisplayInfoChanged(DisplayInfo displayInfo)
    {
        if (!_applicationPersistentSettings!.IsLantedorImprovementProgram)
        {
            return;
        }

        if (_currentDisplayOrientation == displayInfo.Orientation)
        {
            return;
        }

        // The stored orientation is updated before the page check. For example, Portrait to
        // Landscape on a portrait-only page stores Landscape but sends nothing, so a later
        // Landscape report on a landscape page also sends nothing.
        _currentDisplayOrientation = displayInfo.Orientation;

        if (Application.Current.GetCurrentPage() is ContentPage page &&
            page.BindingContext is PageViewModelBase { SupportsLandscape: true })
        {
            // Width and height are formatted with the invariant culture, so the analytics values
            // do not depend on the user's chosen culture.
            var data = new Dictionary<string, string>
            {
                ["Orientation"] = _currentDisplayOrientation.ToString(),
                ["Page"] = page.GetType().Name,
                ["Width"] = displayInfo.Width.ToString(CultureInfo.InvariantCulture),
                ["Height"] = displayInfo.Height.ToString(CultureInfo.InvariantCulture)
            };
            _analyticsService!.TrackEvent("Orientation Changed", data);
        }
    }

    /// <summary>
    /// Async void handler for the link-opened event; the link is passed unchanged to the link
    /// handler service.
    /// </summary>
    private async void OnOpenedFromLinkAsync(string link)
    {
        var linkHandlerService = InstanceResolver.Resolve<ILinkHandlerService>();
        await linkHandlerService.HandleLinkAsync(link);
    }

    protected override void OnStart()
    {
        InitializeStatusBarColor();
        // A startup page with Startup set to true; AutoSignIn follows the persisted setting, so
        // sign-in starts on its own only if the user enabled it. The navigation task is discarded
        // and not awaited.
        var startupParameters = new StartupParameters { Startup = true, AutoSignIn = _applicationPersistentSettings!.IsAutoSignIn };
        _ = _navigationService!.NavigateAsync(Pages.Startup.Id, startupParameters);
    }

    private void OnClientConnected(object sender, ConnectedEventArgs e)
    {
        // Only OnSignedIn is sent to the main thread; the steps after it run on whatever thread
        // raised Connected.
        Device.BeginInvokeOnMainThread(OnSignedIn);
        StartListeningToThreatLevelEvents();
        InitializeAdvancedSettingsResources();

        // The definition's default applies unless the signed-in role supplies its own value. For
        // example, a role value of true disables the secure background and false enables it.
        var shouldBypassSecureBackground = AdvancedSettingDefinitions.SecureBackgroundBypass.DefaultValue;

        if (_roleAdvancedSettingsService!.TryGetValue(
            AdvancedSettingDefinitions.SecureBackgroundBypass.Name, out bool bypass))
        {
            shouldBypassSecureBackground = bypass;
        }

        _secureBackgroundService?.SetEnabled(!shouldBypassSecureBackground);
    }

    private void OnClientDisconnected(object sender, DisconnectedEventArgs e)
    {
        // Disconnection tears down what OnClientConnected set up: the sign-out handling, the
        // row-size resources and the secure background.
        _logger!.LogInformation("OnClientDisconnected");
        Device.BeginInvokeOnMainThread(OnSignedOut);

        ResetAdvancedSettingsResources();

        // Always re-enabled when disconnected, whatever the role bypass was while connected.
        _secureBackgroundService?.SetEnabled(true);
    }

    /// <summary>
    /// Async void runs on the main thread. The catch keeps a failed view-locator setup from
    /// escaping as an unhandled exception and logs it as critical instead.
    /// </summary>
    private async void OnSignedIn()
    {
        try
        {
            await InitializeViewLocators();
        }
        catch (Exception ex)
        {
            _logger!.LogCritical(ex, "Application error after signing in");
        }
    }

    private void OnFieldMissingOccurred(object sender, FieldMissingException e)
    {
        this.DiagnosticTracer!.Trace("Some data not downloaded and was used", e);
    }

    private void OnSignedOut()
    {
        try
        {
            _logger!.LogInformation("On Signed Out");
            // Null-conditional, so a disconnect before CreateWorkspace has built the logon service
            // does nothing here.
            _logonService?.ProcessSignedOut();
        }
        catch (Exception ex)
        {
            _logger!.LogError(ex, "An error has occurred on signed out");
        }
    }

    protected override void InitializeModules()
    {
        // CreateWorkspace runs first, so the client and the workspace are registered before any
        // module loads.
        CreateWorkspace();
        var moduleManager = ContainerProvider.Resolve<IModuleManager>();
        // Only modules marked WhenStartupAsync are loaded here; modules marked WhenAppCreated were
        // already handed to the workspace inside CreateWorkspace.
        var startupModules = ActiveModules.Modules.Where(moduleInfo =>
            moduleInfo.InitializationMode == ModuleInitializationMode.WhenStartupAsync);

        foreach (var moduleInfo in startupModules)
        {
            moduleManager.LoadModule(moduleInfo);
        }
    }

    private void SubscribeSecurityCenterClient()
    {
        _scClient!.Connected += OnClientConnected;
        _scClient!.Disconnected += OnClientDisconnected;
    }

    /// <summary>
    /// Start listening to threat level events
    /// </summary>
    private void StartListeningToThreatLevelEvents()
    {
        // Subscribed on the background thread option, so threat-level colour changes are handled
        // off the event publisher's thread.
        InstanceResolver
            .Resolve<ThreatLevelRequestEvent>()
            .Subscribe(OnThreatLevelRequestEventReceived, EventThreadOption.BackgroundThread);
    }

    /// <summary>
    /// Initialize status bar color with default theme color
    /// </summary>
    private void InitializeStatusBarColor()
    {
        SetStatusBarColor(ThemeService.GetColor("NavigationBackgroundColor"));
    }

    /// <summary>
    /// Called when a threat level request event is received.
    /// </summary>
    /// <param name="request"></param>
    private void OnThreatLevelRequestEventReceived(ThreatLevelRequest request)
    {
        // A null colour means return to normal: the toolbar is reset and the status bar goes back
        // to the theme's navigation background colour.
        var requestedColor = request.RequestedColor;

        // Update main navigation bar
        if (requestedColor == null)
        {
            Toolbar.ResetColor();
        }
        else
        {
            Toolbar.SetColor(requestedColor);
        }

        // Update status bar
        var statusBarColor = requestedColor ?? ThemeService.GetColor("NavigationBackgroundColor");
        SetStatusBarColor(statusBarColor);
    }

    /// <summary>
    /// Set status bar color
    /// </summary>
    /// <param name="color"></param>
    private void SetStatusBarColor(Color color)
    {
        StatusBar.SetColor(color);
        // The status bar style follows the theme alone, not the colour: a Light theme gives
        // StatusBarStyle.Light, and any other theme gives Dark.
        StatusBar.SetStyle(ThemeService.CurrentTheme == Theme.Light ? StatusBarStyle.Light : StatusBarStyle.Dark);
    }

    /// <summary>
    /// Create the workspace
    /// </summary>
    private void CreateWorkspace()
    {
        _analyticsService = ContainerProvider.Resolve<IAnalyticsService>();

        _applicationPersistentSettings = ContainerProvider.Resolve<IApplicationPersistentSettings>();

        var cultureService = ContainerProvider.Resolve<ICultureService>();
        // The culture is applied before the client is built, so the client's Language, taken from
        // the current culture's two-letter name, reflects the persisted culture if the culture
        // service updates that provider.
        cultureService?.SetCulture(_applicationPersistentSettings.Culture);

        _logonPersistentSettings = ContainerProvider.Resolve<ILogonPersistentSettings>();
        var userTokenPrivilegesHelper = ContainerProvider.Resolve<IUserTokenPrivilegesHelper>();
        var nativeHttpHandlerFactory = ContainerProvider.Resolve<INativeHttpHandlerFactory>();
        var wscLogger = ContainerProvider.Resolve<ILogger<WorkspaceSecurityCenterClient>>();
        var environmentService = ContainerProvider.Resolve<IEnvironmentService>();
        var featureFlagService = ContainerProvider.Resolve<IFeatureFlagService>();

        // The newer client is used when the UseNewClient flag is on or the Horizon environment is
        // active; otherwise the older client is used without a native HTTP handler factory and
        // without forced logon retry.
        if (featureFlagService.IsFlagEnabled(FeatureFlags.UseNewClient) ||
            environmentService.IsHorizonEnvironmentActive())
        {
            _scClient = new WorkspaceSecurityCenterClient(_analyticsService, userTokenPrivilegesHelper,
                nativeHttpHandlerFactory, wscLogger)
            {
                DefaultFields = new FieldList("Id", "EntityType", "HiddenFromUI", "Maintenance", "RunningState",
                    "IsFederated"),
                AcceptOnlyDnsNameServer = _logonPersistentSettings.AllowTrustedRootCertificatesOnly,
                PreventRedirection = _logonPersistentSettings.PreventRedirection,
                Language = ResourcesProvider.CurrentCulture.TwoLetterISOLanguageName,
                IsForceRetryLogonActive = environmentService.IsHorizonEnvironmentActive()
            };
            // Only the newer client is registered as the Horizon role retriever, and only in this
            // branch is the OIDC sign-in service decorated with the Horizon provider retriever.
            ContainerRegistry.RegisterInstance<IHorizonAuthenticationRoleRetriever>(_scClient as WorkspaceSecurityCenterClient);
            ContainerRegistry.DecorateSingleton<IOidcClientSignInService, HorizonOidcProviderRetriever>();

            // Outside the Horizon environment, select the streamer type explicitly.
            if (!environmentService.IsHorizonEnvironmentActive())
            {
                // Outside Horizon the newer client is pinned to server-sent events; inside Horizon
                // the client keeps whatever streamer type it starts with.
                _scClient.StreamerType = RestConnection.StreamerType.SSE;
            }
        }
        else
        {
            _scClient = new OldWorkspaceSecurityCenterClient(_analyticsService, userTokenPrivilegesHelper, wscLogger)
            {
                DefaultFields = new FieldList("Id", "EntityType", "HiddenFromUI", "Maintenance", "RunningState",
                    "IsFederated"),
                AcceptOnlyDnsNameServer= _logonPersistentSettings.AllowTrustedRootCertificatesOnly,
                PreventRedirection = _logonPersistentSettings.PreventRedirection,

                Language = ResourcesProvider.CurrentCulture.TwoLetterISOLanguageName
            };
        }

        // These explicit casts need whichever client was built to implement both interfaces;
        // otherwise they throw InvalidCastException at startup.
        ContainerRegistry.RegisterInstance<IMobileDeviceRegistrationService>((IMobileDeviceRegistrationService)_scClient);
        ContainerRegistry.RegisterInstance<IMobileCertificateValidator>((IMobileCertificateValidator)_scClient);
        ContainerRegistry.RegisterInstance(_scClient.DiagnosticTracer);
        ContainerRegistry.RegisterInstance(_scClient);
        // A single client instance backs logon, entity access, event streams and queries, so every
        // consumer resolved from the container shares one connection.
        ContainerRegistry.RegisterInstance<ILogonStateChangeNotifiable>(_scClient);
        ContainerRegistry.RegisterInstance<ISecurityCenterService>(_scClient);
        ContainerRegistry.RegisterInstance(_scClient.PushNotificationManager);
        ContainerRegistry.RegisterInstance<Lantedor.Sdk.Rest.Client.Client.Interfaces.ILogonService>(_scClient);
        ContainerRegistry.RegisterInstance<IDiagnosticHost>(_scClient);
        ContainerRegistry.RegisterInstance<IEntityGetter>(_scClient);
        ContainerRegistry.RegisterInstance<IEntityUpdater>(_scClient);
        ContainerRegistry.RegisterInstance<IEntityDeleter>(_scClient);
        ContainerRegistry.RegisterInstance<IEntityEventSource>(_scClient);
        ContainerRegistry.RegisterInstance<IStreamEventSource>(_scClient);
        ContainerRegistry.RegisterInstance<IQuerySource>(_scClient);

        // These are resolved only after the registrations above, so anything they depend on among
        // those interfaces is already available.
        _navigationService = ContainerProvider.Resolve<INavigationService>();
        _oidcClientSignInService = ContainerProvider.Resolve<IOidcClientSignInService>();
        _roleAdvancedSettingsService = ContainerProvider.Resolve<IRoleAdvancedSettingsService>();

        _logonService = new LogonService(
            _scClient!,
            _navigationService,
            _oidcClientSignInService,
            _applicationPersistentSettings,
            _logonPersistentSettings,
            _roleAdvancedSettingsService,
            ContainerProvider.Resolve<ILinkHandlerService>(),
            ContainerProvider.Resolve<ILogger<LogonService>>(),
            ContainerProvider.Resolve<IThreadService>());
        // The registration uses the app-level ILogonService interface, which is different from the
        // SDK interface of the same name registered above for the client.
        ContainerRegistry.RegisterInstance<Lantedor.Mobile.Interfaces.Services.ILogonService>(_logonService!);

        _secureBackgroundService = ContainerProvider.Resolve<ISecureBackgroundService>();
        // The secure background starts enabled; a connection later decides whether the role
        // bypasses it.
        _secureBackgroundService?.SetEnabled(true);

        // The workspace is registered as a singleton and resolved straight away, so Initialize
        // runs on the same instance that every later resolve returns.
        ContainerRegistry.RegisterSingleton<IWorkspace, Lantedor.Workspace.Workspace>();
        _workspace = ContainerProvider.Resolve<IWorkspace>();
        _workspace.Initialize(ActiveModules.Modules.Where(item =>
            item.InitializationMode == ModuleInitializationMode.WhenAppCreated));

        StartListeningToEvents();
    }

    private void InitializeTheme()
    {
        var themeService = ContainerProvider.Resolve<IThemeService>();
        themeService.Init();
    }

    private async Task InitializeViewLocators()
    {
        await InitializeTemplateSelector();
    }

    private async Task InitializeTemplateSelector()
    {
        // The resource key acts as a done-flag. It is added only after RefreshViews succeeds, so
        // later sign-ins skip this work, while a failed attempt leaves no key and is retried on
        // the next sign-in.
        if (Application.Current.Resources.ContainsKey(nameof(ViewLocatorTemplateSelector)))
            return;

        var selector = ContainerProvider.Resolve<ViewLocatorTemplateSelector>();
        var viewsService = ContainerProvider.Resolve<IViewLocatorService>();
        await viewsService.RefreshViews();
        // Each view-model type is mapped to its view type in the selector, which is then published
        // as an application resource under its type name.
        viewsService.Views.ForEach(viewMapping => selector.AddMapping(viewMapping.ViewModelType, viewMapping.ViewType));

        Application.Current.Resources.Add(nameof(ViewLocatorTemplateSelector), selector);
    }

    /// <summary>
    /// Run the class constructor of the REST connection ahead of its first use
    /// </summary>
    private void PreInitializeAsync()
    {
        // RunClassConstructor runs the static constructor at most once, so later first use of
        // RestConnection does not run it again.
        RuntimeHelpers.RunClassConstructor(typeof(RestConnection).TypeHandle);
    }

    private void StartListeningToEvents()
    {
        // Both subscriptions are made once, at the end of CreateWorkspace, after the analytics and
        // settings fields they read have been set.
        ContainerProvider.Resolve<DeviceDisplayInfoChangedEvent>().Subscribe(OnDisplayInfoChanged);
        ContainerProvider.Resolve<OpenedAppFromLinkEvent>().Subscribe(OnOpenedFromLinkAsync);
    }

    /// <summary>
    /// With no role row-size setting, the resources keep their current values. For a role value of
    /// 40, RowSize becomes 48 and the address-book row becomes 58; for 65, both become 65; for 80,
    /// both become 70.
    /// </summary>
    private void InitializeAdvancedSettingsResources()
    {
        // Set the Row Size if the appropriate Advanced Setting is set
        if (_roleAdvancedSettingsService!.TryGetValue(AdvancedSettingDefinitions.RowSize.Name, out int rowSize))
        {
            Application.Current!.Resources["RowSize"] =
                rowSize.Clamp(48, 70);
            Application.Current!.Resources["SipeliaAddressBookRowSize"] =
                rowSize.Clamp(58, 70);
        }
    }

    private void ResetAdvancedSettingsResources()
    {
        // The reset values equal the lower clamp bounds used when connecting.
        Application.Current!.Resources["RowSize"] = 48;
        Application.Current!.Resources["SipeliaAddressBookRowSize"] = 58;
    }
    #endregion
}
