/*
 * Registers the access control features in OnRegisterTypes: the door unlock action, door and
 * cardholder widget builders, the access control page descriptor, three navigable pages and the
 * module's services. Door favorites types are added only when the DoorFavorites feature flag is on
 * at registration time, and OnInitialized adds nothing afterwards.
 */
using Lantedor.Mobile.AccessControl.Components.Widgets;
using Lantedor.Mobile.AccessControl.ExternalActions;
using Lantedor.Mobile.AccessControl.PersistentSettings;
using Lantedor.Mobile.AccessControl.Pages.AccessControl;
using Lantedor.Mobile.AccessControl.Pages.Views;
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces;
using Lantedor.Workspace.Attributes;

using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.AccessControl
{
    [Licensable("AccessControlEnabled")]
public sealed class Module : WorkspaceModuleBase
    {
        /// <summary>
        /// Read only inside OnRegisterTypes, to decide whether the door favorites types get
        /// registered.
        /// </summary>
        private readonly IFeatureFlagService _featureFlagService;

        /// <summary>
        /// The parameters go unchanged to WorkspaceModuleBase.
        /// </summary>
        public Module(WorkspaceModuleParameters parameters, IFeatureFlagService featureFlagService) : base(parameters)
        {
            _featureFlagService = featureFlagService;
        }

        // This method is called enable to register new plugin and register new features and applicative data
        protected override void OnRegisterTypes()
        {
            RegisterAggregatedService<IExternalModuleAction<SipeliaDoorRequestContext>, UnlockDoorAction>();
            RegisterComponent<DoorWidgetBuilder>();
            RegisterPageDescriptor(new AccessControlPageDescriptor(PageContexts.MainMenu));

            RegisterComponent<CardholderOverviewWidgetBuilder>();

            // Each page is registered for navigation under the Id of its matching Pages.Pages
            // entry, so navigating by that Id resolves this page type.
            Register<VisitorHostsPage>(container =>
                container.RegisterForNavigation<VisitorHostsPage>(global::Lantedor.Mobile.AccessControl.Pages.Pages.VisitorHostsPage.Id));

            Register<OverrideDoorSchedulePage>(container =>
                container.RegisterForNavigation<OverrideDoorSchedulePage>(global::Lantedor.Mobile.AccessControl.Pages.Pages.OverrideDoorSchedule.Id));

            Register<DoorMonitoringPage>(container =>
                container.RegisterForNavigation<DoorMonitoringPage>(global::Lantedor.Mobile.AccessControl.Pages.Pages.DoorMonitoringPage.Id));
                // These services use plain Register, unlike the settings below, which get one
                // shared instance.
                Register<ICardholderAndVisitorPagingService>(containerRegistry => containerRegistry.Register<ICardholderAndVisitorPagingService, CardholderAndVisitorPagingService>());
                Register<ICardholderChangesDetectionHelper>(containerRegistry => containerRegistry.Register<ICardholderChangesDetectionHelper, CardholderChangesDetectionHelper>());
                // One AccessControlPersistentSettings instance serves
                // IAccessControlPersistentSettings and is also added to the IPersistentSettings
                // aggregation.
                Register<IAccessControlPersistentSettings>(containerRegistry => containerRegistry.RegisterSingletonForAggregation<IAccessControlPersistentSettings, IPersistentSettings, AccessControlPersistentSettings>());

                Register<IAccessControlDisplayOptionsService>(containerRegistry => containerRegistry.Register<IAccessControlDisplayOptionsService, AccessControlDisplayOptionsService>());
                Register<IPartitionManagerService>(containerRegistry => containerRegistry.Register<IPartitionManagerService, PartitionManagerService>());


RegisterAggregatedService<IExternalModuleAction<SipeliaDoorRequestContext>, UnlockDoorAction>(aggregate: false);

            // The flag is read once, during registration: with it off, none of the types below are
            // registered, and turning it on later does not add them.
            if (_featureFlagService.IsFlagEnabled(Lantedor.Client.FeatureFlags.DoorFavorites))
            {
                RegisterAggregatedService<IFavoritesProvider, DoorFavoritesProvider>(aggregate: false);
                // The same DoorFavoritesProvider type also serves IEntityFavoritesProvider,
                // alongside IFavoritesProvider above.
                RegisterAggregatedService<IEntityFavoritesProvider, DoorFavoritesProvider>(aggregate: false);
                RegisterAggregatedService<Workspace.Components.Tiles.ITileViewModelBuilder, DoorTileViewModelBuilder>(aggregate: false);
                RegisterComponent<Controls.DoorTileViewBuilder>();
                // DoorTileViewModelBuilder takes an IDoorTileBuildOptionsFactory in its
                // constructor, so this registration stays in the same flag block as the builder.
                Register<IDoorTileBuildOptionsFactory>(containerRegistry =>
                    containerRegistry.Register<IDoorTileBuildOptionsFactory, DoorTileBuildOptionsFactory>());
            }
        }

        protected override void OnInitialized(IContainerProvider containerProvider)
        {

        }
    }
}
