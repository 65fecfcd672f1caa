/*
 * Registers the correlation services, map and widget components, and navigation pages with the
 * container, while its FeaturePublishing and FeatureAvailability attributes link the module to the
 * feature that FeaturePublisher describes. All registration happens in OnRegisterTypes, and
 * OnInitialized has an empty body.
 */
using Lantedor.Mobile.Correlation.Components;
using Lantedor.Mobile.Correlation.Components.MapSearchers;
using Lantedor.Mobile.Correlation.Components.Widgets;
using Lantedor.Mobile.Correlation.Pages;
using Lantedor.Mobile.Correlation.Pages.Views;
using Lantedor.Mobile.Correlation.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Modules;
using CorrelationPages = Lantedor.Mobile.Correlation.Pages.Pages;

namespace Lantedor.Mobile.Correlation;

/// <inheritdoc />
[FeaturePublishing(typeof(FeaturePublisher))]
[FeatureAvailability(FeaturePublisher.MainFeatureId)]
public sealed class Module : WorkspaceModuleBase
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Module"/> class.
    /// </summary>
    /// <param name="parameters">The constructor parameters.</param>
    public Module(WorkspaceModuleParameters parameters) : base(parameters)
    {
    }
    #endregion

    /// <summary>
    /// Registrations run in groups: the aggregated map searcher, then services, then components,
    /// then pages bound to navigation ids.
    /// </summary>
    protected override void OnRegisterTypes()
    {
        // DatumMapSearcher is added as one aggregated IMapSearcher implementation.
        RegisterAggregatedService<IMapSearcher, DatumMapSearcher>();
        // These services are singletons, so every consumer that resolves one of these interfaces
        // shares a single instance.
        Register<ICorrelationService>(containerRegistry => containerRegistry.RegisterSingleton<ICorrelationService, CorrelationService>());
        Register<IDatumFormattingService>(containerRegistry => containerRegistry.RegisterSingleton<IDatumFormattingService, DatumFormattingService>());
        Register<IIncidentService>(containerRegistry => containerRegistry.RegisterSingleton<IIncidentService, Services.IncidentService>());
        // The icon resolver is registered for aggregation instead of as a singleton, and the fully
        // qualified name is used for its interface.
        Register<Lantedor.Mobile.Core.Services.IIconResolver>(containerRegistry => containerRegistry.RegisterForAggregation<Lantedor.Mobile.Core.Services.IIconResolver, Services.IconResolver>());

        // Components are registered by concrete type, and the datum and incident groups each
        // provide a map object provider, a map object view builder and a widget builder.
        RegisterComponent<AutomationWidgetBuilder>();
        RegisterComponent<DatumMapObjectProvider>();
        RegisterComponent<DatumMapObjectViewBuilder>();
        RegisterComponent<DatumWidgetBuilder>();
        RegisterComponent<IncidentMapObjectProvider>();
        RegisterComponent<IncidentMapObjectViewBuilder>();
        RegisterComponent<IncidentWidgetBuilder>();

        // Each page is bound to the Id of its entry in the aliased Pages class, which navigation
        // uses to reach that page.
        Register<DatumDetailsPage>(containerRegistry => containerRegistry.RegisterForNavigation<DatumDetailsPage>(CorrelationPages.DatumDetails.Id));
        Register<CreateIncidentPage>(containerRegistry => containerRegistry.RegisterForNavigation<CreateIncidentPage>(CorrelationPages.CreateIncident.Id));
    }

    /// <summary>
    /// Nothing is resolved or started at initialization.
    /// </summary>
    protected override void OnInitialized(IContainerProvider containerProvider) {}
}
