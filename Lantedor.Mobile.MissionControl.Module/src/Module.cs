using System;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.ExternalActions;
using Lantedor.Mobile.MissionControl.Maps;
using Lantedor.Mobile.MissionControl.Pages;
using Lantedor.Mobile.MissionControl.PersistentSettings;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Pages.Views;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.MissionControl.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Pages;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Components.Notifications;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

namespace Lantedor.Mobile.MissionControl
{
    /// <summary>
    /// Defines the mission control plugin
    /// </summary>
    [FeaturePublishing(typeof(FeaturePublisher))]
    [FeatureAvailability("{43de187a-5861-4eeb-b0f3-099192ba0e1b}")]
    [PrivilegeUsage(new[] { "{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}", "{D0959ABB-B035-426A-B474-EBBB6F8FE76D}" })]
	public sealed class Module : WorkspaceModuleBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="Module" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
		public Module(WorkspaceModuleParameters parameters) : base(parameters)
		{
		}

        /// <summary>
        /// Verifies module validity when the module is being initialized.
        /// </summary>
        /// <returns>True if the module is valid, False otherwise</returns>
        protected override async Task<bool> VerifyModuleValidityAsync()
        {
            // Check if the missions APIs are available, if not, the module is not valid for the current user.
            var query = new RoleQuery();
            // Only the listed fields are requested; ApiUrlPrefixes must stay in this list because
            // validity depends on it, and a field not requested here may come back unset.
            query.Fields.Add(nameof(IRoleEntity.RoleSubType));
            // RoleTypeId is added by its string name rather than through nameof on IRoleEntity, so
            // renaming that property will not be caught at compile time.
            query.Fields.Add("RoleTypeId");
            query.Fields.Add(nameof(IRoleEntity.ApiUrlPrefixes));
            // This filter narrows the query to one role type, so FirstOrDefault below picks from
            // that type only; if several such roles come back, only the first one's prefixes are
            // checked.
            query.RoleTypeIds.Add(new Guid("{9E58371C-45CD-4557-ABDE-3A4FB9BC217C}")); // Only get the information from the Mission Control Server role
            // Roles are fetched on every validity check, so the result reflects the server state
            // at initialization, not at later times.
            var roles = await WorkspaceSecurityCenterClient.GetEntitiesAsync<IRoleEntity>(query);
            var curMCRole = roles?.FirstOrDefault();
            // Valid only when the first returned role exposes at least one API URL prefix and the
            // user holds either of the two privileges listed in PrivilegeUsage; no role, a null
            // result or an empty prefix list makes the module invalid regardless of privileges.
            return (curMCRole?.ApiUrlPrefixes != null && curMCRole.ApiUrlPrefixes.Any()
                && (WorkspaceSecurityCenterClient?.IdentityClaims?.GrantedPrivileges.Contains(new Guid("{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}")) == true 
                || WorkspaceSecurityCenterClient?.IdentityClaims?.GrantedPrivileges.Contains(new Guid("{D0959ABB-B035-426A-B474-EBBB6F8FE76D}")) == true));
        }
        // Registration order within a section does not matter for resolution, but every interface
        // should be registered through only one of the Register, RegisterSingleton or
        // RegisterSingletonForAggregation forms.
        protected override void OnRegisterTypes()
        {
            // ====================================================================================================================
            // Singleton Services (Specific Implementation)
            // ------------------------------------------------------------
            // If you register a singleton long with a string identifier, you can add the singleton into the list of aggregated services.
            // BE CAREFUL!
            // NEVER register any singleton using the strongly typed using for more than 1 singleton identified with a string id.
            // This will cause side effects in the container to be able to resolve the singleton.
            // ====================================================================================================================
            Register<IMCPersistentSettings>(containerRegistry => containerRegistry.RegisterSingletonForAggregation<IMCPersistentSettings, IPersistentSettings, MCPersistentSettings>());
            // The following services are plain registrations, not singletons, so each resolve may
            // produce a new instance; state that must be shared belongs in a singleton
            // registration instead.
            Register<IMissionControlQueryServiceFactory>(containerRegistry => containerRegistry.Register<IMissionControlQueryServiceFactory, MissionControlQueryServiceFactory>());
            Register<IIncidentCategoryApiService>(containerRegistry => containerRegistry.Register<IIncidentCategoryApiService, IncidentCategoryApiService>());
            Register<IIncidentTypeApiService>(containerRegistry => containerRegistry.Register<IIncidentTypeApiService, IncidentTypeApiService>());
            Register<IMCIncidentApiService>(containerRegistry => containerRegistry.Register<IMCIncidentApiService, IncidentApiService>());
            Register<IIncidentTriggerService>(containerRegistry => containerRegistry.Register<IIncidentTriggerService, IncidentTriggerService>());
            // IncidentProvider exposes the per-incident change receiver described below, so its
            // lifetime should not be widened without revisiting the receiver registration.
            Register<IIncidentProvider>(containerRegistry => containerRegistry.Register<IIncidentProvider, IncidentProvider>());
            Register<IIncidentIconApiService>(containerRegistry => containerRegistry.Register<IIncidentIconApiService, IncidentIconApiService>());
            Register<IIncidentActionsService>(containerRegistry => containerRegistry.Register<IIncidentActionsService, IncidentActionsService>());
            Register<IIncidentPriorityService>(containerRegistry => containerRegistry.Register<IIncidentPriorityService, IncidentPriorityService>());
            Register<IIncidentStateService>(containerRegistry => containerRegistry.Register<IIncidentStateService, IncidentStateService>());
            Register<IIncidentProceduresService>(containerRegistry => containerRegistry.Register<IIncidentProceduresService, IncidentProceduresService>());
            // Per-resolve registration; shared incident event traffic goes through the singleton
            // IIncidentEventsReceiver below, not this service.
            Register<IIncidentEventsService>(containerRegistry => containerRegistry.Register<IIncidentEventsService, IncidentEventsService>());
            Register<IActivitiesBuilderService>(containerRegistry => containerRegistry.Register<IActivitiesBuilderService, ActivitiesBuilderService>());
            Register<IAvailableFeaturesService>(containerRegistry => containerRegistry.Register<IAvailableFeaturesService, AvailableFeaturesService>());
            Register<IVideoWidgetDataExtractorService>(containerRegistry => containerRegistry.Register<IVideoWidgetDataExtractorService, VideoWidgetDataExtractorService>());
            // ====================================================================================================================
            // Aggregated Services
            // ------------------------------------------------------------
            // Register the services in this section if you want to aggregate the services together and using the singleton.
            // ====================================================================================================================
            RegisterAggregatedService<IIconResolver, IconResolver>();
            // Adds an entry to the drawer action list so incidents can be triggered from an
            // entity; the list is aggregated, so other modules' actions stay alongside it.
            RegisterAggregatedService<IExternalModuleAction<DrawerContext>, TriggerIncidentOnEntityAction>();
            // Same as the drawer action, but offered in the map context.
            RegisterAggregatedService<IExternalModuleAction<MapContext>, TriggerIncidentOnMapAction>();
            // Aggregated so map modules outside this plugin can build marker data for incident
            // objects.
            RegisterAggregatedService<ILeafletMapObjectMarkerDataFactory, LeafletMapObjectMarkerDataFactory>();


            // ====================================================================================================================
            // OK, WHOA?
            // Why do I want to create a singleton and not aggregate in the service?
            // ------------------------------------------------------------
            // <br>
            // Here's the life-time scenario:
            // <br>
            // 1. There's a tricky case. MC module uses two signalR channels: one is the the `RealtimeEventsListener`, which listens for incident events and the other is `IncidentEventsReceiver`, which is a signalR subscription for a specific incident which can normally be accessed via `IncidentProvider.IncidentChangesReceiver` property and hence associated with specific incident for which it was created. The `**IIncidentEventReceiver**` needs to be part of the `AggregatedServices` because the GlobalModHub uses this service to broadcast any RECEIVED IncidentEvent to the rest of the system. This means that this RECEIVED event can be leveraged by the rest of the system, like Map Module for example.
            // 2. There's another problem, only one module instance is created, which means that GetAggregatedServices will only be called once. This means that the very first time the service is requested, it can only be constructed once. There is NOT a chance to reconstruct that instance because it would break the points in #1.
            // 3. In situations where the service is a singleton, the `IContainerProvider.Resolve<IGlobalModHub>()` is able to correctly construct the IncidentEventsReceiver and share the instance properly, as intended.
            // 4. In situation when the app is in the state `RetargetContainers`, the call to `GetAggregatedServices()` in the workspace module methods and the `GetAggregatedServices()` of `IGlobalModHub` uses that container. Hence the containers are no longer shared as intended during `RetargetContainers` and hence the service is not a singleton of each other.
            // <br>
            // <br>
            // **Recommendation**<br>
            // In situations where in doubt about the life-time of a service, please register the service as singleton using the `RegisterSingleton` API. This is more of a constraint when using the `RegisterSingletonForAggregation` API with strongly typed types only and NOT with named string ids. As noted in case #4
            // <br>
            // <br>
            // **Conclusion**<br>
            // Incident Events Receivers (Singleton) only for incident mod hub, and register for aggregation. Leaflet map data objects is needed in multiple modules.
            // ====================================================================================================================
            Register<IIncidentEventsReceiver>(containerRegistry => containerRegistry.RegisterSingleton<IIncidentEventsReceiver, IncidentEventsReceiver>());

            // This is a singleton also exposed through the aggregated IPageItemCountProvider list,
            // so page item counts and direct IIncidentCountApiService users share one instance;
            // the strongly typed form means no second singleton of this interface may be
            // registered for aggregation, per the warning above.
            Register<IIncidentCountApiService>(containerRegistry => containerRegistry.RegisterSingletonForAggregation<IIncidentCountApiService, IPageItemCountProvider, IncidentCountApiService>());

            // ===============================================================================
            // Pages and Page Descriptors
            // ==============================================================================
            RegisterPageDescriptor(new IncidentPageDescriptor(PageContexts.MainMenu));
            // Each page is registered for navigation under its id; ids must be unique across pages
            // or navigation would resolve the wrong view.
            Register<IncidentPage>(containerRegistry => containerRegistry.RegisterForNavigation<IncidentPage>(Pages.Pages.Incident.Id));
            Register<IncidentTriggerPage>(containerRegistry => containerRegistry.RegisterForNavigation<IncidentTriggerPage>(Pages.Pages.IncidentTrigger.Id));
            Register<IncidentTypeListPage>(containerRegistry => containerRegistry.RegisterForNavigation<IncidentTypeListPage>(Pages.Pages.IncidentTypeList.Id));
            Register<ProceduresPage>(containerRegistry => containerRegistry.RegisterForNavigation<ProceduresPage>(Pages.Pages.Procedures.Id));
            // This page takes its id from a constant on the page class rather than from the shared
            // Pages list like the others, so it must be kept unique by hand.
            Register<PlaceOnHoldPage>(containerRegistry => containerRegistry.RegisterForNavigation<PlaceOnHoldPage>(PlaceOnHoldPage.PageId));
            Register<LatestActivityPage>(containerRegistry => containerRegistry.RegisterForNavigation<LatestActivityPage>(Pages.Pages.LatestActivity.Id));
            Register<IncidentFilterPage>(containerRegistry => containerRegistry.RegisterForNavigation<IncidentFilterPage>(Pages.Pages.IncidentFilter.Id));
            // ===============================================================================
            // Components: i.e. MessageChannel, Widgets, Map Bindings, Video, and Alarm Module components
            // ==============================================================================
            RegisterComponent<IncidentOverviewWidgetBuilder>();

            // ===============================================================================
            // Global Mod Hub Component Builders (envelopes)
            // ==============================================================================
            RegisterComponent<IncidentTriggeredEnvelopeBuilder>();

            // ===============================================================================
            // Map Object Providers
            // ==============================================================================
            RegisterComponent<IncidentMapObjectProvider>();

            // ===============================================================================
            // Map Object Views Builders
            // ==============================================================================
            RegisterComponent<IncidentMapObjectViewBuilder>();
        }


        /// <summary>
        /// Called when the module is initialized by the framework when both the app's container and the module's container have been built and can be resolved.
        /// </summary>
        /// <param name="containerProvider">Instance of <see cref="IContainerProvider"/>.</param>
        protected override void OnInitialized(IContainerProvider containerProvider)
        {
            // Resolve the Incident Events Receiver to ensure that it is created and starts listening for incident events.
            containerProvider.Resolve<IIncidentEventsReceiver>();
        }
    }
}
