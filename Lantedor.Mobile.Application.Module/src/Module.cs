/*
 * Registers the mobile application's services, pages, dev-mode pages, profile actions and events
 * with the Prism/DryIoc container, then resolves a group of its singletons once the module is
 * initialized. Each registration is wrapped in a delegate passed to the inherited Register<T>, and
 * the delegate receives the container registry. Some delegates branch on IEnvironmentService. When
 * the Horizon environment is active, the startup Id maps to HorizonStartupPage and the three
 * mobile-specific profile actions are not aggregated. Dev-mode pages are appended as several
 * unkeyed IDevModePageViewModel registrations, so they coexist instead of replacing one another.
 */
global using Lantedor.Mobile.Application.Events;
global using Lantedor.Mobile.Application.ExternalActions;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Extensions;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;
using Lantedor.Mobile.Application.Horizon;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Pages;
using Lantedor.Mobile.Application.Pages.Calls;
using Lantedor.Mobile.Application.Pages.Login.Views;
using Lantedor.Mobile.Application.Pages.Settings.DevMode;
using Lantedor.Mobile.Application.Pages.Settings.DevMode.Services;
using Lantedor.Mobile.Application.Pages.Settings.DevMode.ViewModels;
using Lantedor.Mobile.Application.Pages.Settings.DevMode.Views;
using Lantedor.Mobile.Application.Pages.Settings.Views;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.Views;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Popups;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Views;
using Lantedor.Mobile.Application.Pages.Startup;
using Lantedor.Mobile.Application.Pages.Startup.Views;
using Lantedor.Mobile.Application.Pages.UserSessionStartupPage.Views;
using Lantedor.Mobile.Application.Pages.Views;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Application.Services.Analytics;
using Lantedor.Mobile.Application.Services.Biometrics;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Core.Services.SecureStorage;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Mobile.Windows.Controls.Pages.Views;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Workspace;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Services;
using Lantedor.Workspace.Services.SignIn;

namespace Lantedor.Mobile.Application;

/// <summary>
/// Initializes modules that are relevant to Mobile.
/// </summary>
public sealed class Module : WorkspaceModuleBase
{
    /// <summary>
    /// Key passed to RegisterSecureStorage for the TokenInfo storage service below; the device
    /// cookie gets its own key on the next line, so the two stored types are registered under
    /// different keys.
    /// </summary>
    private const string TokenInfoSecureStorageKey = "{980F97A1-0623-42F9-B59F-FEDE09BFABD8}";
    private const string DeviceCookieSecureStorageKey = "{AD8B07F0-5A8C-4A10-BA09-0F31222FF4CA}";

    /// <summary>
    /// Only forwards the parameters to WorkspaceModuleBase; all registration work happens in the
    /// overrides below.
    /// </summary>
    public Module(WorkspaceModuleParameters parameters)
        : base(parameters)
    {
    }

    /// <summary>
    /// Register all the types in here.
    /// </summary>
    protected override void OnRegisterTypes()
    {
        // Registered as a singleton and, through the aggregation variant, also exposed under
        // IPersistentSettings, so consumers of that interface see it together with the other
        // aggregated settings.
        Register<IBiometricsPersistentSettings>(containerRegistry => containerRegistry.RegisterSingletonForAggregation<IBiometricsPersistentSettings, IPersistentSettings, BiometricsPersistentSettings>());
        // Prism's plain Register is transient: every resolve of these interfaces builds a new
        // instance, unlike the RegisterSingleton calls further down.
        Register<IBuildDateService>(containerRegistry => containerRegistry.Register<IBuildDateService, BuildDateService>());
        Register<IDeviceLocation>(containerRegistry => containerRegistry.Register<IDeviceLocation, DeviceLocation>());
        Register<IAllowedEntityTypeService>(containerRegistry => containerRegistry.Register<IAllowedEntityTypeService, AllowedEntityTypeService>());
        Register<IShareService>(containerRegistry => containerRegistry.Register<IShareService, ShareService>());
        Register<ILeafletMapObjectMarkerDataFactoryService>(containerRegistry => containerRegistry.Register<ILeafletMapObjectMarkerDataFactoryService, LeafletMapObjectMarkerDataFactoryService>());
        Register<ICertificateValidationContextService>(containerRegistry => containerRegistry.Register<ICertificateValidationContextService, CertificateValidationContextService>());
        Register<IServerSentEventReceiver>(containerRegistry => containerRegistry.Register<IServerSentEventReceiver, ServerSentEventReceiver>());
        Register<IFlyoutItemFactory>(containerRegistry => containerRegistry.Register<IFlyoutItemFactory, FlyoutItemFactory>());
        Register<INavigateToHomePageService>(containerRegistry => containerRegistry.Register<INavigateToHomePageService, NavigateToHomePageService>());
        Register<IHorizonWebViewContextFactory>(containerRegistry => containerRegistry.Register<IHorizonWebViewContextFactory, HorizonWebViewContextFactory>());

        //Health Checkup Diagnostics
        RegisterAggregatedService<IInsightProvider, DeviceInsightProvider>();
        // All of these share IInsightProvider, so each one is added to the aggregated set rather
        // than overriding the previous one; removing a line here drops that provider from the set.
        RegisterAggregatedService<IInsightProvider, DisplayInsightProvider>();
        RegisterAggregatedService<IInsightProvider, DirectoryInsightProvider>();
        RegisterAggregatedService<IInsightProvider, ApplicationSettingsInsightProvider>();
        RegisterAggregatedService<IInsightProvider, AdvancedSettingInsightProvider>();
        RegisterAggregatedService<IInsightProvider, FeatureInsightProvider>();
        RegisterAggregatedService<IInsightProvider, FeatureFlagsInsightProvider>();
        RegisterAggregatedService<IInsightProvider, LicenseInsightProvider>();
        RegisterAggregatedService<IInsightProvider, PrivilegeInsightProvider>();
        RegisterAggregatedService<IInsightProvider, TracerDiagnosticInfoInsightProvider>();
        RegisterAggregatedService<IInsightProvider, FilteredDiagnosticsInsightProvider>();
        RegisterAggregatedService<IInsightProvider, CachedDiagnosticInsightProvider>();
        // Aggregated under its own interface, separate from the insight providers above, even
        // though it sits in the same block.
        RegisterAggregatedService<ITileViewModelBuilderFactory, TileViewModelBuilderFactory>();

        // Singletons: one instance per container, kept for the life of the app.
        Register<ICachedMobileApplication>(containerRegistry => containerRegistry.RegisterSingleton<ICachedMobileApplication, CachedMobileApplication>());
        Register<IUnsupportedOSVersionService>(containerRegistry => containerRegistry.RegisterSingleton<IUnsupportedOSVersionService, UnsupportedOSVersionService>());
        Register<IDevModeService>(containerRegistry => containerRegistry.RegisterSingleton<IDevModeService, DevModeService>());

        // Secure storage for TokenInfo is registered just before the token service that uses that
        // type, with the fully qualified name used for TokenInfo.
        Register<ISecureStorageService<Lantedor.Mobile.Interfaces.Data.TokenInfo>>(containerRegistry => containerRegistry.RegisterSecureStorage<Lantedor.Mobile.Interfaces.Data.TokenInfo>(TokenInfoSecureStorageKey));
        // Singleton, so every consumer shares the same token service.
        Register<ISignInInfoTokenService>(containerRegistry => containerRegistry.RegisterSingleton<ISignInInfoTokenService, SignInInfoTokenService>());
        // Same pattern as TokenInfo: DeviceCookieData is stored under DeviceCookieSecureStorageKey
        // and paired with a singleton service on the next line.
        Register<ISecureStorageService<DeviceCookieData>>(containerRegistry => containerRegistry.RegisterSecureStorage<DeviceCookieData>(DeviceCookieSecureStorageKey));
        Register<IDeviceCookieService>(containerRegistry => containerRegistry.RegisterSingleton<IDeviceCookieService, DeviceCookieService>());

        // This singleton block, together with the singletons on the next lines except the
        // transient prompt service, is exactly the set resolved in OnInitialized. A new service
        // added here that has to exist from startup also needs a Resolve call there.
        Register<ICachingService>(containerRegistry => containerRegistry.RegisterSingleton<ICachingService, CachingService>());
        Register<IEnvelopeBuilderService>(containerRegistry => containerRegistry.RegisterSingleton<IEnvelopeBuilderService, EnvelopeBuilderService>());
        Register<IPushNotificationService>(containerRegistry => containerRegistry.RegisterSingleton<IPushNotificationService, PushNotificationRegistrationService>());
        Register<IMailboxService>(containerRegistry => containerRegistry.RegisterSingleton<IMailboxService, MailboxService>());
        Register<INotificationService>(containerRegistry => containerRegistry.RegisterSingleton<INotificationService, NotificationService>());
        Register<ISignInHistoryService>(containerRegistry => containerRegistry.RegisterSingleton<ISignInHistoryService, SignInHistoryService>());
        Register<ICachedDiagnosticService>(containerRegistry => containerRegistry.RegisterSingleton<ICachedDiagnosticService, CachedDiagnosticService>());
        Register<ICertificateValidatorService>(containerRegistry => containerRegistry.RegisterSingleton<ICertificateValidatorService, CertificateValidatorService>());
        Register<IShareLocationService>(containerRegistry => containerRegistry.RegisterSingleton<IShareLocationService, ShareLocationService>());

        Register<INewFeatureAwarenessService>(containerRegistry => containerRegistry.RegisterSingleton<INewFeatureAwarenessService, NewFeatureAwarenessService>());
        Register<IBiometricsEnforcementService>(containerRegistry => containerRegistry.RegisterSingleton<IBiometricsEnforcementService, BiometricsEnforcementService>());
        // Transient, unlike the enforcement service above. It is therefore not among the services
        // resolved in OnInitialized.
        Register<IBiometricsPromptService>(containerRegistry => containerRegistry.Register<IBiometricsPromptService, BiometricsPromptService>());
        Register<IFlyoutPresenter>(containerRegistry => containerRegistry.RegisterSingleton<IFlyoutPresenter, FlyoutPresenter>());

        // Registered for the IDemoSystemService interface as a transient, although the key handed
        // to Register is the concrete class.
        Register<DemoSystemService>(containerRegistry => containerRegistry.Register<IDemoSystemService, DemoSystemService>());

        // Analytics
        RegisterAggregatedService<IAnalyticsEventInformationProvider, AnalyticsAppInformationProvider>(isSingleton: true);
        // Passing isSingleton: true makes both analytics providers singletons, unlike the insight
        // providers above, which use the default.
        RegisterAggregatedService<IAnalyticsEventInformationProvider, AnalyticsSystemInformationProvider>(isSingleton: true);

        // Pages
        Register<GeneralSettingsPage>(containerRegistry => containerRegistry.RegisterForNavigation<GeneralSettingsPage>(Pages.Pages.GeneralSettings.Id));
        // Each page is mapped to the Id from Pages.Pages, and navigation must use that same Id.
        // For example, navigating to Pages.Pages.About.Id creates AboutPage.
        Register<AboutPage>(containerRegistry => containerRegistry.RegisterForNavigation<AboutPage>(Pages.Pages.About.Id));
        Register<ThirdPartyPage>(containerRegistry => containerRegistry.RegisterForNavigation<ThirdPartyPage>(Pages.Pages.ThirdParty.Id));
        Register<PrivacyPolicyPage>(containerRegistry => containerRegistry.RegisterForNavigation<PrivacyPolicyPage>(Pages.Pages.PrivacyPolicy.Id));
        Register<NotificationsSettingsPage>(containerRegistry => containerRegistry.RegisterForNavigation<NotificationsSettingsPage>(Pages.Pages.NotificationSettings.Id));
        Register<AdvancedSettingsPage>(containerRegistry => containerRegistry.RegisterForNavigation<AdvancedSettingsPage>(Pages.Pages.AdvancedSettings.Id));
        Register<ImprovementProgramPage>(containerRegistry => containerRegistry.RegisterForNavigation<ImprovementProgramPage>(Pages.Pages.ImprovementProgram.Id));
        Register<SecuritySettingsPage>(containerRegistry => containerRegistry.RegisterForNavigation<SecuritySettingsPage>(Pages.Pages.SecuritySettings.Id));
        Register<SupportPage>(containerRegistry => containerRegistry.RegisterForNavigation<SupportPage>(Pages.Pages.Support.Id));
        Register<WhatsNewSettingsPage>(containerRegistry => containerRegistry.RegisterForNavigation<WhatsNewSettingsPage>(Pages.Pages.WhatsNewPopupSettings.Id));
        Register<WhatsNewFeaturePage>(containerRegistry => containerRegistry.RegisterForNavigation<WhatsNewFeaturePage>(Pages.Pages.WhatsNewFeaturePage.Id));
        // Each builder keeps adding the feedbacks it is given, so every loop builder gets its own.
        Register<IFeedbackLoopBuilder>(containerRegistry => containerRegistry.Register<IFeedbackLoopBuilder, FeedbackLoopBuilder>());
        // Like IFeedbackLoopBuilder, these page-specific loop builders are transient, so every
        // resolve gets a fresh builder.
        Register<IAttemptSignInFeedbackLoopBuilder>(containerRegistry => containerRegistry.Register<IAttemptSignInFeedbackLoopBuilder, AttemptSignInFeedbackLoopBuilder>());
        Register<SignInLandingPage>(containerRegistry => containerRegistry.RegisterForNavigation<SignInLandingPage>(Pages.Pages.SignInLandingPage.Id));
        Register<ISignInLandingPageFeedbackLoopBuilder>(containerRegistry => containerRegistry.Register<ISignInLandingPageFeedbackLoopBuilder, SignInLandingPageFeedbackLoopBuilder>());
        Register<AddOrModifyASystemPage>(containerRegistry => containerRegistry.RegisterForNavigation<AddOrModifyASystemPage>(Pages.Pages.AddOrModifyASystemPage.Id));
        Register<IAddOrModifyASystemPageFeedbackLoopBuilder>(containerRegistry => containerRegistry.Register<IAddOrModifyASystemPageFeedbackLoopBuilder, AddOrModifyASystemPageFeedbackLoopBuilder>());
        Register<ISignInDataUsernameResolverService>(containerRegistry => containerRegistry.Register<ISignInDataUsernameResolverService, SignInDataUsernameResolverService>());
        Register<IChangePasswordService>(containerRegistry => containerRegistry.Register<IChangePasswordService, ChangePasswordService>());
        Register<ISignInFlowService>(containerRegistry => containerRegistry.Register<ISignInFlowService, SignInFlowService>());
        Register<ServerStatusInfoPopupPage>(containerRegistry => containerRegistry.RegisterForNavigation<ServerStatusInfoPopupPage>(Pages.Pages.ServerStatusInfoPopup.Id));
        Register<UntrustedServerPage>(containerRegistry => containerRegistry.RegisterForNavigation<UntrustedServerPage>(Pages.Pages.UntrustedServer.Id));
        // These popups take their Ids from Interfaces.Pages instead of Pages.Pages, so callers
        // must use that class's Id to reach them.
        Register<ConnectingPopupPage>(containerRegistry => containerRegistry.RegisterForNavigation<ConnectingPopupPage>(Interfaces.Pages.ConnectingPopup.Id));
        Register<LoggingOffPopupPage>(containerRegistry => containerRegistry.RegisterForNavigation<LoggingOffPopupPage>(Interfaces.Pages.LoggingOffPopup.Id));
        Register<ChangePasswordPage>(containerRegistry => containerRegistry.RegisterForNavigation<ChangePasswordPage>(Pages.Pages.ChangePassword.Id));
        Register<ElementSelectionPage>(containerRegistry => containerRegistry.RegisterForNavigation<ElementSelectionPage>(Interfaces.Pages.ElementSelection.Id));
        // The Id comes from the Windows.Controls Pages class. The fully qualified name separates
        // it from Application's Pages.Pages.
        Register<EntityBrowserSelectionPage>(containerRegistry => containerRegistry.RegisterForNavigation<EntityBrowserSelectionPage>(Lantedor.Mobile.Windows.Controls.Pages.Pages.EntityBrowserSelection.Id));
        Register<StartupPage>(containerRegistry =>
        {
            // Reads the container as it stands when this delegate runs. IfUnresolved.ReturnDefault
            // yields null instead of throwing when IEnvironmentService is not registered, unlike
            // the Throw used in RegisterLantedorMobileSpecificProfileAction.
            var environmentService = (IEnvironmentService)containerRegistry.GetContainer().Resolve(typeof(IEnvironmentService), DryIoc.IfUnresolved.ReturnDefault);
            // Both page types are registered under the same Startup Id, and only one is
            // registered, chosen once here. With Horizon active, navigation to Startup creates
            // HorizonStartupPage and StartupPage itself is never registered.
            if (environmentService.IsHorizonEnvironmentActive())
                containerRegistry.RegisterForNavigation<HorizonStartupPage>(Interfaces.Pages.Startup.Id);
            else
                containerRegistry.RegisterForNavigation<StartupPage>(Interfaces.Pages.Startup.Id);
        });
        // From here on, these pages again use Pages.Pages Ids, registered unconditionally.
        Register<InboxPage>(containerRegistry => containerRegistry.RegisterForNavigation<InboxPage>(Pages.Pages.Inbox.Id));
        Register<MainDiagnosticsPage>(containerRegistry => containerRegistry.RegisterForNavigation<MainDiagnosticsPage>(Pages.Pages.MainDiagnosticsPage.Id));
        Register<DiagnosticPage>(containerRegistry => containerRegistry.RegisterForNavigation<DiagnosticPage>(Pages.Pages.Diagnostic.Id));
        Register<DiagnosticsFilterPage>(containerRegistry => containerRegistry.RegisterForNavigation<DiagnosticsFilterPage>(Pages.Pages.DiagnosticsFilter.Id));
        Register<DiagnosticExportPage>(containerRegistry => containerRegistry.RegisterForNavigation<DiagnosticExportPage>(Pages.Pages.DiagnosticExport.Id));
        Register<SendFeedbackPage>(containerRegistry => containerRegistry.RegisterForNavigation<SendFeedbackPage>(Pages.Pages.SendFeedback.Id));
        Register<TestNetworkPage>(containerRegistry => containerRegistry.RegisterForNavigation<TestNetworkPage>(Pages.Pages.TestNetwork.Id));
        Register<ServerPage>(containerRegistry => containerRegistry.RegisterForNavigation<ServerPage>(Pages.Pages.Server.Id));
        // Entry page for dev mode. The individual dev-mode setting pages are registered as view
        // models through RegisterDevModePage below.
        Register<DevModeMainPage>(containerRegistry => containerRegistry.RegisterForNavigation<DevModeMainPage>(Pages.Pages.DevMode.Id));
        Register<UnsupportedVersionPopupPage>(containerRegistry => containerRegistry.RegisterForNavigation<UnsupportedVersionPopupPage>(Pages.Pages.UnsupportedVersionPopup.Id));
        // Transient, like the startup feedback loop builder on the next line.
        Register<ISilentSignInService>(containerRegistry => containerRegistry.Register<ISilentSignInService, SilentSignInService>());
        Register<IStartupPageFeedbackLoopBuilder>(containerRegistry => containerRegistry.Register<IStartupPageFeedbackLoopBuilder, StartupPageFeedbackLoopBuilder>());

        // Dev Mode Pages
        RegisterDevModePage<DevModeFeatureFlagSource, IValueProviderOverrider<IFeatureFlagService>>("Feature Flags");
        // Each call pairs a settings source with the overrider for one service and appends one
        // more IDevModePageViewModel. The name is handed to the view-model factory: for example,
        // "Advanced Settings" goes with DevModeAdvancedSettingsSource and
        // IValueProviderOverrider<IRoleAdvancedSettingsService>.
        RegisterDevModePage<DevModeAdvancedSettingsSource, IValueProviderOverrider<IRoleAdvancedSettingsService>>("Advanced Settings");
        RegisterDevModePage<DevModeMDMSettingsSource, IValueProviderOverrider<IEnforcedSettingsService>>("MDM Settings");
        RegisterDevModePage<DevModeEnvironmentSource, IValueProviderOverrider<IPreProcessorSymbolService>>("Environments");

        // Uses a literal string instead of a Pages Id, so navigation must use exactly
        // "UserSessionStartupPage".
        Register<UserSessionStartupPage>(containerRegistry => containerRegistry.RegisterForNavigation<UserSessionStartupPage>("UserSessionStartupPage"));
        // Incoming call flow: the page, one shared call initiator (singleton), and a transient
        // factory for call controllers.
        Register<IncomingCallPage>(containerRegistry => containerRegistry.RegisterForNavigation<IncomingCallPage>(Pages.Pages.IncomingCallPage.Id));
        Register<IVoIPPushNotificationCallInitiator>(containerRegistry => containerRegistry.RegisterSingleton<IVoIPPushNotificationCallInitiator, VoIPPushNotificationCallInitiator>());
        Register<IVoIPIncomingCallControllerFactory>(containerRegistry => containerRegistry.Register<IVoIPIncomingCallControllerFactory, VoIPIncomingCallControllerFactory>());

        // These three profile actions are aggregated only when the Horizon environment is not
        // active. See RegisterLantedorMobileSpecificProfileAction.
        RegisterLantedorMobileSpecificProfileAction<SwitchServerExternalAction>();
        RegisterLantedorMobileSpecificProfileAction<ChangePasswordExternalAction>();
        RegisterLantedorMobileSpecificProfileAction<ChangePictureExternalAction>();

        // Register the actions that should not be filtered out.
        Register<SignOutExternalAction>(containerRegistry => containerRegistry.RegisterForAggregation<IExternalModuleAction<ProfileActionsContext>, SignOutExternalAction>());
        // Aggregated for SideMenuContext, not ProfileActionsContext. Like SignOutExternalAction,
        // it is registered regardless of environment.
        Register<InboxExternalAction>(containerRegistry => containerRegistry.RegisterForAggregation<IExternalModuleAction<SideMenuContext>, InboxExternalAction>());

        //Events
        Register<FlyoutNavigationRequestEvent>(containerRegistry => containerRegistry.RegisterForEventBroadcasting<FlyoutNavigationRequestEvent>());
    }

    /// <summary>
    /// When the module has been fully initialized we may use it for our own purpose.
    /// </summary>
    protected override void OnInitialized(IContainerProvider containerProvider)
    {
        // Each Resolve result is discarded. Resolving a singleton makes the container construct it
        // now, so these services exist from module initialization instead of on first request. The
        // list follows the order of their registrations in OnRegisterTypes.
        containerProvider.Resolve<ICachingService>();
        containerProvider.Resolve<IEnvelopeBuilderService>();
        containerProvider.Resolve<IPushNotificationService>();
        containerProvider.Resolve<IMailboxService>();
        containerProvider.Resolve<INotificationService>();
        containerProvider.Resolve<ISignInHistoryService>();
        containerProvider.Resolve<ICachedDiagnosticService>();
        containerProvider.Resolve<ICertificateValidatorService>();
        containerProvider.Resolve<IShareLocationService>();
        containerProvider.Resolve<INewFeatureAwarenessService>();
        containerProvider.Resolve<IBiometricsEnforcementService>();
        // IFlyoutPresenter is the last singleton resolved. The transient BiometricsPromptService
        // is not in this list.
        containerProvider.Resolve<IFlyoutPresenter>();
    }

    /// <summary>
    /// Uses the action type as the Register key and decides inside the delegate whether to add the
    /// action to the aggregated IExternalModuleAction&lt;ProfileActionsContext&gt; set. With
    /// Horizon active, the action is skipped and so never appears among the profile actions.
    /// </summary>
    private void RegisterLantedorMobileSpecificProfileAction<TProfileAction>()
        where TProfileAction : IExternalModuleAction<ProfileActionsContext>
    {
        Register<TProfileAction>(containerRegistry =>
        {
            // IfUnresolved.Throw makes DryIoc raise an exception right here if IEnvironmentService
            // is not registered, instead of returning null as the StartupPage delegate does.
            var environmentService = (IEnvironmentService)containerRegistry.GetContainer().Resolve(typeof(IEnvironmentService), DryIoc.IfUnresolved.Throw);
            if (!environmentService.IsHorizonEnvironmentActive())
                containerRegistry.RegisterForAggregation<IExternalModuleAction<ProfileActionsContext>, TProfileAction>();
        });
    }

    /// <summary>
    /// Registers one dev-mode settings page view model under the settings source type, labelled
    /// with devModeName. The generic arguments select which source and which overrider the view
    /// model combines.
    /// </summary>
    private void RegisterDevModePage<TDevModeSettingsSource, TDevModeSettingsOverrider>(string devModeName)
        where TDevModeSettingsSource : IDevModeSettingsSource
        where TDevModeSettingsOverrider : IValueProviderOverrider
    {
        // Keyed by the settings source type, so each of the four calls above makes its own
        // registration.
        Register<TDevModeSettingsSource>(containerRegistry =>
        {
            // IfAlreadyRegistered.AppendNotKeyed adds this delegate alongside earlier unkeyed
            // IDevModePageViewModel registrations instead of replacing them. As a result,
            // resolving all of them yields one view model per RegisterDevModePage call.
            containerRegistry.RegisterDelegate<IDevModePageViewModel>(
                instanceResolver =>
                {
                    // DryIoc supplies Func<string, T> as a wrapper whose string argument is passed
                    // to the view model's constructor. This lets the container build
                    // DevModeSettingsPageViewModel's other dependencies while the name comes from
                    // here.
                    var factoryFunc =
                        instanceResolver.Resolve<Func<string, DevModeSettingsPageViewModel<TDevModeSettingsSource, TDevModeSettingsOverrider>>>();
                    // devModeName is captured by the closure, so each registration always passes
                    // its own label. For example, the "Environments" registration always builds a
                    // view model named "Environments".
                    return factoryFunc.Invoke(devModeName);
                },
                IfAlreadyRegistered.AppendNotKeyed);
        });
    }
}
