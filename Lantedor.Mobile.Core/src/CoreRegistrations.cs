/*
 * Fills in the two partial registration methods that UseMobileCore calls, MVVM parts first and
 * then services. Most services are singletons. The ones registered with plain Register are
 * transient, so each consumer gets its own instance. Some services are reached through delegates
 * that resolve another registration, so two interfaces share one instance.
 */
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Core.Services.SDP;
using Lantedor.Mobile.Core.Services.DataMigration;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;
using Lantedor.Mobile.Core.Timers;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core;

public static partial class CoreAppBuilderExtensions
{
    /// <summary>
    /// Called first by UseMobileCore, before the service registrations.
    /// </summary>
    static partial void RegisterCoreMvvm(IContainerRegistry containerRegistry)
    {
        // The command builder keeps the set-up of the next command between calls, so each user gets its own.
        containerRegistry.Register(typeof(ICommandBuilder), typeof(CommandBuilder));
        // A single aggregator, so everything publishing and subscribing through it shares the same
        // subscriptions.
        containerRegistry.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
        // Transient: each resolution gets its own execution scope service.
        containerRegistry.Register(typeof(IExecutionScopeService), typeof(ExecutionScopeService));
        containerRegistry.RegisterSingleton(typeof(IViewModelBuilder), typeof(ViewModelBuilder));
    }

    static partial void RegisterCoreServices(IContainerRegistry containerRegistry)
    {
        // A singleton is created by the container when it is first resolved and then kept for the
        // container's life.
        containerRegistry.RegisterSingleton(typeof(IThreadService), typeof(ThreadService));
        containerRegistry.RegisterSingleton(typeof(IDeviceService), typeof(DeviceService));
        containerRegistry.RegisterSingleton(typeof(IPageDialogService), typeof(PageDialogService));
        containerRegistry.RegisterSingleton(typeof(IResourcesProviderService), typeof(ResourcesProviderService));
        containerRegistry.RegisterSingleton(typeof(ISerializationService), typeof(SerializationService));
        containerRegistry.RegisterSingleton(typeof(IPersistentStorageService), typeof(PersistentStorageService));
        containerRegistry.RegisterSingleton(typeof(IIconResolverService), typeof(IconResolverService));
        containerRegistry.RegisterSingleton(typeof(IApplicationBootstrapService), typeof(ApplicationBootstrapService));
        containerRegistry.RegisterSingleton(typeof(IEnvironmentService), typeof(EnvironmentService));
        containerRegistry.RegisterSingleton(typeof(IPreProcessorSymbolService), typeof(PreProcessorSymbolService));
        containerRegistry.RegisterSingleton(typeof(IFeatureFlagService), typeof(FeatureFlagService));
        containerRegistry.RegisterSingleton(typeof(ILaunchDarklyRequestService), typeof(LaunchDarklyRequestService));
        containerRegistry.RegisterSingleton(typeof(IAnalyticsService), typeof(AnalyticsService));
        containerRegistry.RegisterSingleton(typeof(IImageProcessingService), typeof(ImageProcessingService));
        containerRegistry.RegisterSingleton(typeof(IBitmapService), typeof(BitmapService));
        containerRegistry.RegisterSingleton(typeof(IGlobalToolbarService), typeof(GlobalToolbarService));
        containerRegistry.RegisterSingleton(typeof(IEmailService), typeof(EmailService));
        containerRegistry.RegisterSingleton(typeof(IBrowserService), typeof(BrowserService));
        containerRegistry.RegisterSingleton(typeof(IGenFontService), typeof(GenFontService));
        // Spelled out with its namespace because Services.SecureBackground is not among the
        // imported namespaces.
        containerRegistry.RegisterSingleton(typeof(Services.SecureBackground.ISecureBackgroundService), typeof(Services.SecureBackground.SecureBackgroundService));
        containerRegistry.RegisterSingleton(typeof(ISDPService), typeof(SDPService));
        containerRegistry.RegisterSingleton(typeof(IServiceLocator), typeof(ServiceLocator));
        containerRegistry.RegisterSingleton(typeof(IGeolocationService), typeof(GeolocationService));
        containerRegistry.RegisterSingleton(typeof(ICompassService), typeof(CompassService));
        containerRegistry.RegisterSingleton(typeof(ISignalProcessingService), typeof(SignalProcessingService));
        containerRegistry.RegisterSingleton(typeof(IMemoryLeakMonitor), typeof(MemoryLeakMonitor));
        // Transient: each consumer gets a separate InMemoryCache, so cached entries are not shared
        // between consumers.
        containerRegistry.Register(typeof(ICache), typeof(InMemoryCache));
        containerRegistry.RegisterSingleton(typeof(ITimeProvider), typeof(SystemTimeProvider));
        containerRegistry.RegisterSingleton(typeof(ICultureService), typeof(CultureService));
        containerRegistry.RegisterSingleton(typeof(IEnforcedSettingsService), typeof(EnforcedSettingsService));
        containerRegistry.RegisterSingleton(typeof(IHttpsRequestService), typeof(HttpsRequestService));
        containerRegistry.RegisterSingleton(typeof(ILoggerFactory), typeof(LoggerFactory));
        // Open generic: ILogger<Foo> resolves as a new Logger<Foo>, which takes its category from
        // Foo and its loggers from the single LoggerFactory.
        containerRegistry.Register(typeof(ILogger<>), typeof(Logger<>));
        // Plain ILogger has no type to name a category after, so each resolution asks the factory
        // for a logger with the fixed category Lantedor.
        containerRegistry.RegisterDelegate(typeof(ILogger), containerProvider => containerProvider.Resolve<ILoggerFactory>().CreateLogger("Lantedor"));
        // Qualified so the Timers interface is meant rather than another ITimer in scope. It is
        // transient, so every user gets its own timer.
        containerRegistry.Register(typeof(Timers.ITimer), typeof(IntervalTimer));
        // Open generic singleton: there is one instance per closed type, so
        // IValueProviderOverrider<bool> and IValueProviderOverrider<string> each get their own.
        containerRegistry.RegisterSingleton(typeof(IValueProviderOverrider<>), typeof(ValueProviderOverrider<>));
        containerRegistry.Register(typeof(IDataMigratorBuilderFactory), typeof(DataMigratorBuilderFactory));

        // One call-state service answers both the application and the current-call views of it.
        containerRegistry.RegisterSingleton(typeof(AppCallStateService), typeof(AppCallStateService));
        // Both delegates resolve the singleton, so both interfaces give the same instance. The
        // delegates run only on resolution, so their order relative to the singleton's
        // registration does not matter.
        containerRegistry.RegisterDelegate(typeof(IAppCallStateService), containerProvider => containerProvider.Resolve<AppCallStateService>());
        containerRegistry.RegisterDelegate(typeof(ICurrentCallStateService), containerProvider => containerProvider.Resolve<AppCallStateService>());
    }
}
