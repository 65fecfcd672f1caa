/*
 * Registers the module's settings, services, map components, report page and navigation views with
 * the container during OnRegisterTypes, and does nothing once initialization completes. The class
 * attributes tie the module to the "AutoVuEnabled" license key and to the feature id that
 * FeaturePublisher declares.
 */
using Lantedor.Mobile.AutoVu.Pages;
using Lantedor.Mobile.AutoVu.Pages.Views;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Modules;

namespace Lantedor.Mobile.AutoVu;

/// <summary>
/// Defines this module
/// </summary>
[Licensable("AutoVuEnabled")]
[FeaturePublishing(typeof(FeaturePublisher))]
[FeatureAvailability(FeaturePublisher.MainFeatureId)]
public sealed class Module : WorkspaceModuleBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parameters">Module parameters</param>
    public Module(WorkspaceModuleParameters parameters)
        : base(parameters)
    {
    }

    /// <summary>
    /// Called when registering types into the container registry.
    /// </summary>
    protected override void OnRegisterTypes()
    {
        // One AutoVuPersistentSettings singleton is registered under IAutoVuPersistentSettings and
        // is also aggregated with the other IPersistentSettings implementations, so the module's
        // settings and the shared settings list come from the same registration.
        Register<PersistentSettings.IAutoVuPersistentSettings>(containerRegistry => containerRegistry.RegisterSingletonForAggregation<PersistentSettings.IAutoVuPersistentSettings, IPersistentSettings, PersistentSettings.AutoVuPersistentSettings>());

        // Adds this module's resolver to the aggregated IIconResolver services alongside any
        // others.
        RegisterAggregatedService<IIconResolver, Services.IconResolver>(false);

        RegisterAggregatedService<IExternalModuleAction<HotActionsContext>, ExternalActions.NewWantedExternalAction>(false);

        // Register Pages
        RegisterPageDescriptor(new PlateReportPageDescriptor(PageContexts.MainMenu));

        // Register component builders
        RegisterComponent<Components.Widgets.LprWidgetBuilder>();

        // The patroller map object provider and its view builder are registered together, and
        // IconResolver in this module supplies the icon for PatrollerMapObject instances.
        RegisterComponent<Components.MapObjectProviders.PatrollersMapObjectProvider>();
        RegisterComponent<Components.MapObjectViewBuilders.PatrollersMapObjectViewBuilder>();

        // Register views for navigation
        Register<NewWantedPage>(containerRegistry => containerRegistry.RegisterForNavigation<NewWantedPage>(Interfaces.Pages.NewWanted.Id));
        // Each navigation key comes from the Pages id constants, except NewWanted, whose id is
        // taken from Interfaces.Pages. Changing an id there changes the key used to navigate to
        // the view.
        Register<ReadDetailsPage>(containerRegistry => containerRegistry.RegisterForNavigation<ReadDetailsPage>(Pages.Pages.ReadDetails.Id));
        Register<HitDetailsPage>(containerRegistry => containerRegistry.RegisterForNavigation<HitDetailsPage>(Pages.Pages.HitDetails.Id));

        Register<PlateReportFilterPage>(containerRegistry => containerRegistry.RegisterForNavigation<PlateReportFilterPage>(Pages.Pages.PlateReportFilter.Id));
        Register<HitRulesFilterPage>(containerRegistry => containerRegistry.RegisterForNavigation<HitRulesFilterPage>(Pages.Pages.HitRulesFilter.Id));
    }

    /// <summary>
    /// Called when the module has completed its initialization.
    /// </summary>
    /// <param name="containerProvider">Application container provider</param>
    protected override void OnInitialized(IContainerProvider containerProvider)
    {
        // Intentionally left empty.
    }
}
