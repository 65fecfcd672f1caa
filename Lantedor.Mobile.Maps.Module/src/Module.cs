/*
 * Registers the maps module with the workspace. The constructor maps the mobile map entity
 * interface to its client model type. OnRegisterTypes wires settings, services, map engines,
 * searchers, map object providers and view builders, navigation pages and the main-menu page
 * descriptor into the container. Nothing is resolved here, and OnInitialized is empty, so the
 * module does no work after registration. The class attributes tie it to a license name and a
 * feature identifier.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Maps.Components.MapObjectProviders;
using Lantedor.Mobile.Maps.Components.MapObjectViewBuilders;
using Lantedor.Mobile.Maps.Components.MapSearchers;
using Lantedor.Mobile.Maps.Components.Widgets;
using Lantedor.Mobile.Maps.Interfaces;
using Lantedor.Mobile.Maps.PersistentSettings;
using Lantedor.Mobile.Maps.Pages.Views;
using Lantedor.Mobile.Maps.Services;
using Lantedor.Mobile.Maps.Views;
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Modules;

namespace Lantedor.Mobile.Maps
{
    [Licensable("PlanManagerBasic")]
    [FeatureAvailability("{320EF5CF-326B-44ED-885C-CCE107054369}")]
    public sealed class Module : WorkspaceModuleBase
    {
        #region Ctor

        public Module(WorkspaceModuleParameters parameters)
            : base(parameters)
        {
            // Runs in the constructor, so the mapping is in place before any registration callback
            // of this module runs.
            parameters.WorkspaceSecurityCenterClient.RegisterEntityTypeMapping(typeof(IMobileMapEntity), typeof(Lantedor.Mobile.Client.Model.MobileMapEntity));
        }

        #endregion

        #region Methods
        protected override void OnRegisterTypes()
        {
            // One MapsPersistentSettings implementation is named under both
            // IMapsPersistentSettings and IPersistentSettings in the same singleton call.
            Register<IMapsPersistentSettings>(containerRegistry => containerRegistry.RegisterSingletonForAggregation<IMapsPersistentSettings, IPersistentSettings, MapsPersistentSettings>());
            RegisterAggregatedService<IIconResolver, IconResolver>();
            // Two implementations are registered for IMapSearcher, this one and the next.
            RegisterAggregatedService<IMapSearcher, EntitiesMapSearcher>();
            RegisterAggregatedService<IMapSearcher, GeocodingMapSearcher>();

            // Register base service for registering map tile plugins
            RegisterAggregatedService<ITilePluginMapObjectProviderRegistrationService, TilePluginMapObjectProviderRegistrationService>();

            // Services
            Register<IDirectionsService>(containerRegistry => containerRegistry.RegisterSingleton<IDirectionsService, DirectionsService>());
            // The directions service and map service are singletons, so every consumer shares one
            // instance. The selector, engine service and presets service below use plain Register
            // instead.
            Register<IMapService>(containerRegistry => containerRegistry.RegisterSingleton<IMapService, MapService>());
            
            Register<IMapTypeSelector>(containerRegistry => containerRegistry.Register<IMapTypeSelector, MapTypeSelector>());
            // Two engine implementations are registered for the same IMapEngineImplementation
            // interface.
            RegisterAggregatedService<IMapEngineImplementation, NativeMapEngine>();
            RegisterAggregatedService<IMapEngineImplementation, LeafletMapEngine>();
            Register<IMapEngineService>(containerRegistry => containerRegistry.Register<IMapEngineService, MapEngineService>());
            Register<IMapPresetsService>(containerRegistry => containerRegistry.Register<IMapPresetsService, MapPresetsService>());

            // Components
            RegisterComponent<DefaultMapObjectProvider>();
            // Each map object provider is followed by its view builder: the default pair first,
            // then the mobiles pair.
            RegisterComponent<DefaultMapObjectViewBuilder>();
            RegisterComponent<MobilesMapObjectProvider>();
            RegisterComponent<MobilesMapObjectViewBuilder>();
            // Widget builders are registered as components in the same way as the providers.
            RegisterComponent<MultipleEntitiesWidgetBuilder>();
            RegisterComponent<AreaWidgetBuilder>();

            // Pages
            Register<SearchPage>(containerRegistry => containerRegistry.RegisterForNavigation<SearchPage>(Pages.Pages.MapSearch.Id));
            // Each page is registered for navigation under its id from Pages.Pages, so navigating
            // by that id resolves the page type.
            Register<MapFilterPage>(containerRegistry => containerRegistry.RegisterForNavigation<MapFilterPage>(Pages.Pages.MapFilter.Id));
            Register<StreetViewPage>(containerRegistry => containerRegistry.RegisterForNavigation<StreetViewPage>(Pages.Pages.StreetView.Id));
            Register<MapBrowserPage>(containerRegistry => containerRegistry.RegisterForNavigation<MapBrowserPage>(Pages.Pages.MapBrowser.Id));

            // Adds the map page to the MainMenu page context.
            RegisterPageDescriptor(new Pages.MapPageDescriptor(Lantedor.Mobile.Interfaces.PageContexts.MainMenu));
        }

        /// <summary>
        /// Left empty because all setup happens in OnRegisterTypes.
        /// </summary>
        protected override void OnInitialized(IContainerProvider containerProvider) { }

        #endregion
    }
}
