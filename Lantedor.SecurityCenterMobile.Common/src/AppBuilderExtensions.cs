/*
 * Registers the shared Security Center mobile services in a MAUI app at startup through one
 * extension method on MauiAppBuilder. UseSecurityCenterMobileCommon first registers the named
 * environments. It then replaces one service in MAUI's own IServiceCollection and calls
 * UseMobileUI, and last registers the navigation pages and application services in the given
 * IContainerRegistry. Most registrations go to that registry; only the FFImageLoading logger
 * override goes through builder.Services. Several interfaces are registered for aggregation so
 * that more than one implementation sits under one interface, and some services get a decorator
 * right after their base registration.
 */
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols.Detectors;
using Lantedor.Mobile.General.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Builders;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Lantedor.Mobile.Windows.Controls.Pages.Views;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Tiles;
using Lantedor.Workspace.Events;
using Lantedor.Workspace.Services;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Lantedor.SecurityCenterMobile.Common
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the same builder so calls can be chained. The steps run in a fixed order:
        /// environments are registered before UseMobileUI runs, and pages and services are added
        /// after it.
        /// </summary>
        public static MauiAppBuilder UseSecurityCenterMobileCommon(this MauiAppBuilder builder, IContainerRegistry containerRegistry)
        {
            RegisterEnvironments(containerRegistry);

            // OverrideServices runs before UseMobileUI in this chain, and it returns the builder
            // so the chain can go on.
            builder
                .OverrideServices()
                .UseMobileUI(containerRegistry);

            RegisterPages(containerRegistry);

            RegisterServices(containerRegistry);

            return builder;
        }

        /// <summary>
        /// The first three environments are keyed by CoreEnvironment constants and the Horizon pair
        /// by the literal strings "HORIZON" and "HORIZON_TEST". Any lookup of those two must use
        /// exactly that spelling.
        /// </summary>
        private static void RegisterEnvironments(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterEnvironment<Services.Environments.DevelopmentEnvironment>(CoreEnvironment.Development);
            containerRegistry.RegisterEnvironment<Services.Environments.ProductionEnvironment>(CoreEnvironment.Production);
            containerRegistry.RegisterEnvironment<Services.Environments.VoIPProductionEnvironment>(CoreEnvironment.VoIPProduction);
            containerRegistry.RegisterEnvironment<Services.Environments.HorizonEnvironment>("HORIZON");
            containerRegistry.RegisterEnvironment<Services.Environments.HorizonTestEnvironment>("HORIZON_TEST");
        }

        /// <summary>
        /// Binds each page type to the Id of its matching Pages class, so navigating by that id
        /// reaches the page. Changing an id on either side breaks navigation to that page.
        /// </summary>
        private static void RegisterPages(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<FullscreenImagePage>(Lantedor.Mobile.Interfaces.Pages.FullscreenImage.Id);
            containerRegistry.RegisterForNavigation<FullscreenMediaPage>(Lantedor.Mobile.Interfaces.Pages.FullscreenMedia.Id);
            containerRegistry.RegisterForNavigation<ValueSelectionPage>(Lantedor.Mobile.Interfaces.Pages.ValueSelection.Id);
            containerRegistry.RegisterForNavigation<MediaItemEditPage>(Lantedor.Mobile.Interfaces.Pages.MediaItemEditPage.Id);
            containerRegistry.RegisterForNavigation<Lantedor.Mobile.Windows.Controls.Pages.ListContentPage>(Lantedor.Mobile.Interfaces.Pages.ListContentPage.Id);
            containerRegistry.RegisterForNavigation<Lantedor.Mobile.Windows.Controls.Pages.Popups.InputTextPopupPage>(Lantedor.Mobile.Interfaces.Pages.InputTextPopup.Id);
        }

        /// <summary>
        /// Register and RegisterSingleton choose the lifetime, so swapping one for the other
        /// changes whether resolvers share one instance. Repeated ForAggregation calls for one
        /// interface, such as the three detectors below, each add another implementation under it.
        /// </summary>
        private static void RegisterServices(IContainerRegistry containerRegistry)
        {
            // Three preprocessor symbol detectors are registered under the same
            // IPreProcessorSymbolDetector interface.
            containerRegistry.RegisterForAggregation<IPreProcessorSymbolDetector, Services.Environments.PreProcessorSymbols.MILELIOPreProcessorSymbolDetector>();
            containerRegistry.RegisterForAggregation<IPreProcessorSymbolDetector, Services.Environments.PreProcessorSymbols.HorizonPreProcessorSymbolDetector>();
            containerRegistry.RegisterForAggregation<IPreProcessorSymbolDetector, Services.Environments.PreProcessorSymbols.HorizonTestPreProcessorSymbolDetector>();

            containerRegistry.RegisterSingleton<Lantedor.Mobile.Windows.Controls.Services.ITimeFormatService, Lantedor.Mobile.Windows.Controls.Services.TimeFormatService>();
            containerRegistry.RegisterSingleton<IPictureService, Services.PictureService>();
            // Each Decorate call comes right after the registration of the same interface. Here it
            // puts PictureServiceErrorHandler on PictureService, and the same pairing follows for
            // VideoService.
            containerRegistry.Decorate<IPictureService, Services.PictureServiceErrorHandler>();
            containerRegistry.RegisterSingleton<IVideoService, Services.VideoService>();
            containerRegistry.Decorate<IVideoService, Services.VideoServiceErrorHandler>();
            // SessionData is a singleton, so values saved in it, such as the deferred link in
            // LinkHandlerService, live as long as the container.
            containerRegistry.RegisterSingleton<Lantedor.Workspace.Services.ISessionData, Lantedor.Workspace.Services.SessionData>();
            // Each settings class is registered as a singleton under its own interface and also as
            // an IPersistentSettings item. Code that gathers all IPersistentSettings therefore
            // sees these four and, further down, OpenIdPersistentSettings.
            containerRegistry.RegisterSingletonForAggregation<ILogonPersistentSettings, IPersistentSettings, LogonPersistentSettings>();
            containerRegistry.RegisterSingletonForAggregation<IGeneralPersistentSettings, IPersistentSettings, GeneralPersistentSettings>();
            containerRegistry.RegisterSingletonForAggregation<IApplicationPersistentSettings, IPersistentSettings, ApplicationPersistentSettings>();
            containerRegistry.RegisterSingletonForAggregation<IHorizonEndpointPersistentSettings, IPersistentSettings, HorizonEndpointPersistentSettings>();
            containerRegistry.RegisterSingleton<Lantedor.Mobile.Windows.Controls.Services.IThemeService, Lantedor.Mobile.Windows.Controls.Services.ThemeService>();
            containerRegistry.RegisterSingleton<Services.IScFontTypefaceService, Services.ScFontTypefaceService>();
            // RoleAdvancedSettingsService gets the RoleAdvancedSettingsOverrider decorator. The
            // next line decorates IValueProviderOverrider for that same interface with
            // ValueProviderOverriderPersister.
            containerRegistry.RegisterSingleton<IRoleAdvancedSettingsService, Services.Role.RoleAdvancedSettingsService.RoleAdvancedSettingsService>();
            containerRegistry.Decorate<IRoleAdvancedSettingsService, Services.Role.RoleAdvancedSettingsService.RoleAdvancedSettingsOverrider>();
            containerRegistry.Decorate<Lantedor.Mobile.Core.Services.ValueProviderOverriders.IValueProviderOverrider<IRoleAdvancedSettingsService>, Lantedor.Mobile.Core.Services.ValueProviderOverriders.ValueProviderOverriderPersister<IRoleAdvancedSettingsService>>();
            containerRegistry.Register<Lantedor.Workspace.Services.IOidcBrowserResultCallbackListener, Services.OidcBrowserResultCallbackListener>();
            containerRegistry.Register<Lantedor.Workspace.Services.IOrganizationSelectedCustomUrlSchemeCallbackListener, Services.OrganizationSelectedCustomUrlSchemeCallbackListener>();
            containerRegistry.Register<Lantedor.Mobile.Core.Services.ILinkHandlerService, Services.LinkHandlerService>();
            containerRegistry.Register<IServerStatusService, Services.ServerStatusService>();
            containerRegistry.Register<IUserIdentityClaimsService, Services.UserIdentityClaimsService>();
            containerRegistry.Register<IRoleFeatureService, Services.Role.RoleFeatureService>();
            containerRegistry.Register<IRoleInformationService, Services.Role.RoleInformationService>();
            containerRegistry.Register<Lantedor.SecurityCenterMobile.Common.Services.Role.IRoleVersionSpecificPrivilegeService, Services.Role.RoleVersionSpecificPrivilegeService>();
            containerRegistry.Register<IValueSelectionService, Services.ValueSelectionService>();
            containerRegistry.Register<IRoleConnectionStateService, Services.Role.RoleConnectionStateService>();
            containerRegistry.Register<IRestConnectionDetailsProvider, RestConnectionDetailsProvider>();
            containerRegistry.Register<Lantedor.Mobile.Windows.Controls.Services.ICameraExtractorService, Lantedor.Mobile.Windows.Controls.Services.CameraExtractorService>();
            containerRegistry.Register<ITilesService, Lantedor.Mobile.Windows.Controls.Services.TilesService>();
            containerRegistry.Register<ILeafletMapJSHandler, LeafletMapJSHandler>();
            containerRegistry.Register<IEntityItemBuilder, EntityItemBuilder>();
            containerRegistry.Register<IScFontIconService, Services.ScFontIconService>();
            containerRegistry.RegisterSingleton<Services.IViewLocatorService, Services.ViewLocatorService>();
            containerRegistry.RegisterSingleton<Lantedor.Mobile.Core.Biometrics.IBiometricsService, Services.BiometricsService>();
            // The factory implementation is the nested Factory type of MapObjectMapSearcherResult.
            containerRegistry.Register<IMapObjectMapSearcherResultFactory, MapObjectMapSearcherResult.Factory>();
            containerRegistry.Register<Lantedor.Workspace.Services.IPinIconService, Services.PinIconService>();

            // Sign in
            containerRegistry.Register<ILogonInfoFactory, Lantedor.Workspace.Services.SignIn.LogonInfoFactory>();
            // The token and basic logon-info creators are both aggregated under ILogonInfoCreator;
            // neither takes the other's place.
            containerRegistry.RegisterForAggregation<ILogonInfoCreator, MobileTokenLogonInfoCreator>();
            containerRegistry.RegisterForAggregation<ILogonInfoCreator, MobileBasicLogonInfoCreator>();
            containerRegistry.Register<Lantedor.Workspace.Services.SignIn.IRestSignInService, Lantedor.Workspace.Services.SignIn.RestSignInService>();
            containerRegistry.Register<Lantedor.Workspace.Services.SignIn.Data.IOpenIdSignInDataCreator, Lantedor.Workspace.Services.SignIn.Data.OpenIdSignInDataCreator>();
            containerRegistry.Register<Lantedor.Mobile.Core.Services.IOidcClientSignInService, Lantedor.Workspace.Services.SignIn.OidcClientSignInService>();
            containerRegistry.RegisterSingletonForAggregation<IOpenIdPersistentSettings, IPersistentSettings, Lantedor.Mobile.Application.PersistentSettings.OpenIdPersistentSettings>();
            // This uses DecorateSingleton to put OpenIdPersistentSettingsOverrider on the
            // OpenIdPersistentSettings singleton, where the earlier decorators use Decorate.
            containerRegistry.DecorateSingleton<IOpenIdPersistentSettings, Lantedor.Mobile.Application.PersistentSettings.OpenIdPersistentSettingsOverrider>();
            containerRegistry.Register<Lantedor.Workspace.Services.IInsightAggregator, Lantedor.Workspace.Services.InsightAggregator>();

            // Tokens
            containerRegistry.RegisterSingleton<Services.IPushNotificationTokenService, Services.PushTokenService>();

            // Token providers
            containerRegistry.RegisterSingleton<Services.TokenProviders.IPushNotificationTokenUpdater, Services.TokenProviders.PushNotificationTokenProvider>();
            // Both updaters are singletons. The aggregation factories below resolve them through
            // their updater interfaces and do not register the provider types a second time.
            containerRegistry.RegisterSingleton<Services.TokenProviders.IVoIPTokenUpdater, Services.TokenProviders.VoIPTokenProvider>();

            // Each factory resolves the updater and casts it with as. The cast yields null, not an
            // exception, if the resolved object does not implement ITokenProvider. This lets
            // PushNotificationTokenProvider and VoIPTokenProvider be reached both as updaters and
            // as ITokenProvider items.
            containerRegistry.RegisterForAggregation<Services.TokenProviders.ITokenProvider>(
                containerProvider => containerProvider.Resolve<Services.TokenProviders.IPushNotificationTokenUpdater>() as Services.TokenProviders.ITokenProvider);
            containerRegistry.RegisterForAggregation<Services.TokenProviders.ITokenProvider>(
                containerProvider => containerProvider.Resolve<Services.TokenProviders.IVoIPTokenUpdater>() as Services.TokenProviders.ITokenProvider);

            // UserSignInStatusUpdateEvent is registered for event broadcasting; the two VoIP push
            // notification events below are registered the same way.
            containerRegistry.RegisterForEventBroadcasting<UserSignInStatusUpdateEvent>();

            containerRegistry.RegisterForAggregation<Lantedor.Mobile.Windows.Controls.Services.ITileTemplatesFactory, Lantedor.Mobile.Windows.Controls.Services.TileTemplatesFactory>();
            // The selector is registered with itself as service and implementation, so it is
            // resolved by its concrete type.
            containerRegistry.Register<Lantedor.Mobile.Windows.Controls.DataTemplates.FavoriteTileTemplateSelector, Lantedor.Mobile.Windows.Controls.DataTemplates.FavoriteTileTemplateSelector>();
            containerRegistry.RegisterForEventBroadcasting<VoIPPushNotificationPayloadEvent>();
            containerRegistry.RegisterForEventBroadcasting<VoIPPushNotificationResultEvent>();
            containerRegistry.RegisterSingleton<Lantedor.Workspace.Services.IUserFavoritesService, Lantedor.Workspace.Services.UserFavoritesService>();
            containerRegistry.Register<Lantedor.Workspace.Transactions.ITransactionFactory, Lantedor.Workspace.Transactions.TransactionFactory>();
            containerRegistry.Register<Lantedor.Workspace.Services.SignIn.IUserTokenPrivilegesHelper, Lantedor.Workspace.Services.SignIn.UserTokenPrivilegesHelper>();
            containerRegistry.Register<Lantedor.Workspace.Services.IReportResultsService, Lantedor.Workspace.Services.ReportResultsService>();
            // This is an open-generic registration: each closed IGenericReportResultsParser<T>
            // resolves to GenericReportResultsParser<T> with the same T, so no line is needed per
            // type.
            containerRegistry.Register(typeof(Lantedor.Workspace.Reports.IGenericReportResultsParser<>), typeof(Lantedor.Workspace.Reports.GenericReportResultsParser<>));
            containerRegistry.Register<Lantedor.Workspace.Reports.ICustomReportResultsParser, Lantedor.Workspace.Reports.CustomReportResultsParser>();
        }

        /// <summary>
        /// Adds directly to MAUI's IServiceCollection, not to the container registry, and returns
        /// the builder so it chains with UseMobileUI.
        /// </summary>
        private static MauiAppBuilder OverrideServices(this MauiAppBuilder builder)
        {
            // FFImageLoadingMuteLogger's Debug and both Error methods are empty, so FFImageLoading
            // log calls through IMiniLogger are dropped, errors included.
            builder.Services.AddSingleton<FFImageLoading.Helpers.IMiniLogger, Services.FFImageLoadingMuteLogger>();

            return builder;
        }
    }
}
