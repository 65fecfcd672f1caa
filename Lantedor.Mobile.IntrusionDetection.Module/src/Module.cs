/*
 * Declares the Intrusion Detection workspace module, which puts its services, map and widget
 * builders, navigation page and settings into the container when the base class calls
 * OnRegisterTypes. The feature flag service arrives through the constructor and is read only
 * during that registration pass. Whether the area favorites and tile types get registered depends
 * on the flag's value at that moment. The class attributes tie the module to the descriptor
 * published by FeaturePublisher and to its feature identifier string.
 */
namespace Lantedor.Mobile.IntrusionDetection;

using global::Lantedor.Client;
using Controls;
using DataTemplates;
using global::Lantedor.Mobile.Core.Container;
using global::Lantedor.Mobile.Core.Services;
using global::Lantedor.Mobile.Core.Services.FeatureFlags;
using global::Lantedor.Mobile.Interfaces.Services;
using global::Lantedor.Mobile.IntrusionDetection.Components.Widgets;
using global::Lantedor.Mobile.IntrusionDetection.Controls;
using global::Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using global::Lantedor.Mobile.IntrusionDetection.Maps;
using global::Lantedor.Mobile.IntrusionDetection.PersistentSettings;
using global::Lantedor.Mobile.IntrusionDetection.Services;
using global::Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using global::Lantedor.Workspace.Attributes;
using global::Lantedor.Workspace.Components.Tiles;
using global::Lantedor.Workspace.Modules;
using global::Lantedor.Workspace.Services;

/// <summary>
/// The module entry point for Intrusion Detection.
/// </summary>
[FeaturePublishing(typeof(FeaturePublisher))]
[FeatureAvailability(FeaturePublisher.MainFeatureIdString)]
public sealed class Module : WorkspaceModuleBase
{
    /// <summary>
    /// Kept from construction so OnRegisterTypes can check the favorites flag; nothing else in the
    /// class uses it.
    /// </summary>
    private readonly IFeatureFlagService _featureFlagService;

    public Module(WorkspaceModuleParameters parameters, IFeatureFlagService featureFlagService)
        : base(parameters)
    {
        _featureFlagService = featureFlagService;
    }

    /// <summary>
    /// Does nothing after initialization; all of the module's setup happens during type
    /// registration.
    /// </summary>
    protected override void OnInitialized(IContainerProvider containerProvider)
    {
    }

    protected override void OnRegisterTypes()
    {
        // The settings implementation is registered as a singleton that is also exposed for
        // aggregation under IPersistentSettings, in addition to its own interface.
        Register<IIntrusionDetectionPersistentSettings>(containerRegistry => containerRegistry.RegisterSingletonForAggregation<IIntrusionDetectionPersistentSettings, IPersistentSettings, IntrusionDetectionPersistentSettings>());

        // These two use aggregated-service registration, unlike the Register calls that follow,
        // each of which maps exactly one interface to one concrete type.
        RegisterAggregatedService<IIconResolver, IconResolver>();
        RegisterAggregatedService<ILeafletMapObjectMarkerDataFactory, LeafletMapObjectMarkerDataFactory>();
        Register<IIntrusionEntityWrapper>(containerRegistry => containerRegistry.Register<IIntrusionEntityWrapper, IntrusionEntityWrapper>());
        Register<IIntrusionEventPublisher>(containerRegistry => containerRegistry.Register<IIntrusionEventPublisher, IntrusionEventPublisher>());
        Register<IIntrusionEntityStateChangeNotifier>(containerRegistry => containerRegistry.Register<IIntrusionEntityStateChangeNotifier, IntrusionEntityStateChangeNotifier>());
        Register<IIntrusionEntityFilter>(containerRegistry => containerRegistry.Register<IIntrusionEntityFilter, IntrusionEntityFilter>());
        Register<IEntityMapObjectTracker>(containerRegistry => containerRegistry.Register<IEntityMapObjectTracker, EntityMapObjectTracker>());
        Register<IIntrusionEntityDownloader>(containerRegistry => containerRegistry.Register<IIntrusionEntityDownloader, IntrusionEntityDownloader>());
        Register<IIntrusionEntityStateChangeHandlerAggregator>(containerRegistry => containerRegistry.Register<IIntrusionEntityStateChangeHandlerAggregator, IntrusionEntityStateChangeHandlerAggregator>());
        Register<IIntrusionDetectionMapObjectViewSynchronizer>(containerRegistry => containerRegistry.Register<IIntrusionDetectionMapObjectViewSynchronizer, IntrusionDetectionMapObjectViewSynchronizer>());
        Register<IIntrusionEntityMapObjectViewUpdater>(containerRegistry => containerRegistry.Register<IIntrusionEntityMapObjectViewUpdater, IntrusionEntityMapObjectViewUpdater>());
        Register<IIntrusionAreaArmingService>(containerRegistry => containerRegistry.Register<IIntrusionAreaArmingService, IntrusionAreaArmingService>());

        // Components are registered by their concrete type, with no interface mapping.
        RegisterComponent<IntrusionMapObjectProvider>();
        RegisterComponent<IntrusionMapObjectViewBuilder>();
        RegisterComponent<InputWidgetBuilder>();
        RegisterComponent<IntrusionAreaWidgetBuilder>();
        RegisterComponent<OutputWidgetBuilder>();

        // The page is registered for navigation under the AreaArmingSettings page identifier,
        // which is the key navigation requests must use to reach it.
        Register<AreaArmingSettingsPage>(containerRegistry => containerRegistry.RegisterForNavigation<AreaArmingSettingsPage>(Pages.Pages.AreaArmingSettings.Id));

        // When the flag is off at this point, none of the favorites or tile types below are added
        // to the container.
        if (_featureFlagService.IsFlagEnabled(FeatureFlags.IntrusionAreaFavorites))
        {
            // The same provider class is registered under two aggregated contracts: once as a
            // general favorites provider and once as an entity favorites provider.
            RegisterAggregatedService<IFavoritesProvider, IntrusionAreaFavoritesProvider>();
            RegisterAggregatedService<IEntityFavoritesProvider, IntrusionAreaFavoritesProvider>();
            RegisterAggregatedService<ITileTemplateSelector, IntrusionAreaTileDataTemplateSelector>();
            RegisterAggregatedService<ITileViewModelBuilder, IntrusionAreaTileViewModelBuilder>();
            RegisterComponent<IntrusionAreaTileViewBuilder>();
            Register<IIntrusionAreaBuildOptionsFactory>(containerRegistry => containerRegistry.Register<IIntrusionAreaBuildOptionsFactory, IntrusionAreaBuildOptionsFactory>());
        }
    }
}
