/*
 * Registers this module's services, tile and widget builders, notification envelope builders,
 * main-menu page descriptors, navigation pages and side-menu actions with the container, then
 * creates two singletons once the container is built. OnRegisterTypes only declares registrations,
 * each wrapped in Register<T> or a helper of the base class. OnInitialized receives the built
 * container and resolves the event and threat-level services. Registration of the threat-level
 * side-menu action depends on a role feature check, and the HTTP stream writer implementation
 * depends on a feature flag.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.General.Components.Notifications;
using Lantedor.Mobile.General.Components.TileViews;
using Lantedor.Mobile.General.Components.Widgets;
using Lantedor.Mobile.General.Components.Widgets.User;
using Lantedor.Mobile.General.Components.Widgets.Web;
using Lantedor.Mobile.General.ExternalActions;
using Lantedor.Mobile.General.Pages;
using Lantedor.Mobile.General.Pages.Favorites;
using Lantedor.Mobile.General.Pages.Views;
using Lantedor.Mobile.General.Services;
using Lantedor.Mobile.General.Services.Streams;
using Lantedor.Mobile.General.Services.Streams.HttpStreamWriters;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.Views;
using Lantedor.Mobile.Windows.Controls.Tiles;
using Lantedor.Resources;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Pages;
using Lantedor.Workspace.Services;
using SideMenuContext = Lantedor.Workspace.ExternalActions.ExternalActionContexts.SideMenuContext;

namespace Lantedor.Mobile.General
{
    public sealed class Module : WorkspaceModuleBase
    {
        public Module(WorkspaceModuleParameters parameters) 
            : base(parameters) {}

        /// <summary>
        /// Registration order here is only declarative; nothing is resolved until OnInitialized.
        /// </summary>
        protected override void OnRegisterTypes()
        {
            // A singleton registration, so every consumer shares one EventService instance;
            // OnInitialized depends on this to create it early.
            Register<IEventService>(containerRegistry => containerRegistry.RegisterSingleton<IEventService, EventService>());

            // The Register key is IPageItemCountProvider, while IAlarmService also appears in the
            // call with AlarmService as the single singleton implementation behind both.
            Register<IPageItemCountProvider>(containerRegistry => containerRegistry.RegisterSingletonForAggregation<IAlarmService, IPageItemCountProvider, AlarmService>());

            Register<IThreatLevelService>(containerRegistry => containerRegistry.RegisterSingleton<IThreatLevelService, ThreatLevelService>());
            RegisterAggregatedService<ILeafletMapObjectMarkerDataFactory, LeafletMapObjectMarkerDataFactory>();
            
            // Builders for web tiles, alarm, user, web and macro widgets, and for send-message and
            // alarm-triggered notification envelopes; each is registered the same way, so adding
            // one means adding another RegisterComponent line.
            RegisterComponent<WebTileViewBuilder>();
            RegisterComponent<AlarmWidgetBuilder>();
            RegisterComponent<AlarmInstanceWidgetBuilder>();
            RegisterComponent<AlarmInstanceActionsWidgetBuilder>();
            RegisterComponent<UserWidgetBuilder>();
            RegisterComponent<WebWidgetBuilder>();
            RegisterComponent<MacroWidgetBuilder>();
            RegisterComponent<SendMessageEnvelopeBuilder>();
            RegisterComponent<AlarmTriggeredEnvelopeBuilder>();

            // Label text is fetched from resources once, when this line runs, using the resource
            // key as given.
            RegisterPageDescriptor(new PageGroupDescriptor(
                PageGroups.Alerts,
                PageContexts.MainMenu,
                ResourcesProvider.GetString("STE_LABEL_ALERTS"),
                Lantedor.Client.Enums.Icons.AlarmEvents));

            RegisterPageDescriptor(new PageGroupDescriptor(
                PageGroups.Reports,
                PageContexts.MainMenu,
                ResourcesProvider.GetString("STR_REPORTS"),
                Lantedor.Client.Enums.Icons.ReportPage));

            // Favorites, tiles and alarm-report pages are all placed in the main-menu context,
            // next to the two groups above.
            RegisterPageDescriptor(new FavoritesPageDescriptor(PageContexts.MainMenu));
            RegisterPageDescriptor(new TilesPageDescriptor(PageContexts.MainMenu));
            
            RegisterPageDescriptor(new AlarmReportPageDescriptor(PageContexts.MainMenu));
            
            // Each page is bound to a navigation id, so navigating by that id creates the matching
            // page; a repeated id would make two pages compete for one route.
            Register<MessagePage>(containerRegistry => containerRegistry.RegisterForNavigation<MessagePage>(Mobile.Interfaces.Pages.Message.Id));
            Register<ThreatLevelsPage>(containerRegistry => containerRegistry.RegisterForNavigation<ThreatLevelsPage>(Mobile.Interfaces.Pages.ThreatLevel.Id));
            Register<AlarmReportFilterPage>(containerRegistry => containerRegistry.RegisterForNavigation<AlarmReportFilterPage>(Pages.Pages.AlarmReportFilter.Id));
            Register<MultiSelectionPage>(containerRegistry => containerRegistry.RegisterForNavigation<MultiSelectionPage>(MultiSelection.Id));
            Register<WebPage>(containerRegistry => containerRegistry.RegisterForNavigation<WebPage>(Web.Id));
            Register<EntityBrowserFiltersPage>(containerRegistry => containerRegistry.RegisterForNavigation<EntityBrowserFiltersPage>(EntityBrowserFilter.Id));

            RegisterAggregatedService<IIconResolver, IconResolver>();
            
            // The role feature is checked only once, during registration, so the side-menu action
            // exists only if the feature was on at that moment.
            if (RoleFeatureService.IsEnabled(KnownFeatures.ThreatLevelId))
            {
                Register<ThreatLevelExternalAction>(containerRegistry => containerRegistry.RegisterForAggregation<IExternalModuleAction<SideMenuContext>, ThreatLevelExternalAction>());
            }
            // Unlike the threat-level action, this side-menu action is registered without any
            // condition.
            Register<HotActionsExternalAction>(containerRegistry => containerRegistry.RegisterForAggregation<IExternalModuleAction<SideMenuContext>, HotActionsExternalAction>());

            // These use plain Register rather than RegisterSingleton, unlike the event and
            // threat-level services.
            Register<IFavoritesProviderService>(containerRegistry => containerRegistry.Register<IFavoritesProviderService, FavoritesProviderService>());
            Register<IFavoritesEditorService>(containerRegistry => containerRegistry.Register<IFavoritesEditorService, FavoritesEditorService>());
            Register<IFavoritesEditor>(containerRegistry => containerRegistry.Register<IFavoritesEditor, EntityFavoritesEditor>());
            Register<IMediaService>(containerRegistry => containerRegistry.Register<IMediaService, MediaService>());

            // Register the stream writer. Will use the new HttpClient if the feature flag is enabled.
            Register<IHttpStreamWriter>(containerRegistry => containerRegistry
                .RegisterFeatureFlagDependency<IHttpStreamWriter, HttpStreamWriter, HttpWebRequestStreamWriter>(FeatureFlags.UseNewClient));

            // Push and live stream services are registered after the stream writer they sit
            // beside, all with plain Register.
            Register<IPushStreamService>(containerRegistry => containerRegistry.Register<IPushStreamService, PushStreamService>());
            Register<ILiveStreamService>(containerRegistry => containerRegistry.Register<ILiveStreamService, LiveStreamService>());
        }

        /// <summary>
        /// The resolved instances are discarded. Because both are registered as singletons,
        /// resolving here still creates them at initialization instead of at their first use by
        /// another component.
        /// </summary>
        protected override void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<IEventService>();
            containerProvider.Resolve<IThreatLevelService>();
        }
    }
}
