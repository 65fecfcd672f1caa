/*
 * Registers the video feature's services, models, platform implementations, widget builders,
 * pages, broadcast events and external actions with the workspace container, then creates a few
 * shared services once the container is built. Most registrations go through Register, keyed by a
 * type, with a lambda that makes the actual container call. The rest go through
 * RegisterAggregatedService, RegisterComponent or RegisterPageDescriptor. OnInitialized depends on
 * that order: it resolves services registered here as singletons, so the instances it creates and
 * initializes are the ones later consumers receive. The live stream page is added only when a
 * feature flag is enabled at registration time.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Video.Components.Widgets;
using Lantedor.Mobile.Video.DataTemplates;
using Lantedor.Mobile.Video.Pages.Views;
using Lantedor.Workspace.Modules;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Video.Components;
using Lantedor.Mobile.Video.Components.Notifications;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Services;
using Lantedor.Mobile.Video.Pages;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Workspace.Services;
using Lantedor.Workspace.Attributes;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Video.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.PersistentSettings;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Video.ExternalActions;
using Lantedor.Workspace.Components.Tiles;
using Lantedor.Mobile.Windows.Controls.Tiles;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Video.Interfaces.Models;
using Lantedor.Mobile.Video.Models;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Mobile.Video.VideoClientImplementations;
using Lantedor.Workspace;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Pages;
using Lantedor.Mobile.Video.VideoFeedBehaviors;


namespace Lantedor.Mobile.Video
{
    /// <summary>
    /// Main class of the Video module
    /// </summary>
    [Licensable("VideoEnabled")]
    public sealed class Module : WorkspaceModuleBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters"></param>
        public Module(WorkspaceModuleParameters parameters) : base(parameters)
        {
        }

        /// <summary>
        /// Register Interface modules.
        /// </summary>
        protected override void OnRegisterTypes()
        {
            // The three generic arguments tie one VideoPersistentSettings singleton to both its
            // own contract and the IPersistentSettings contract, so code asking for either kind of
            // settings can reach the video settings.
            Register<IVideoPersistentSettings>(containerRegistry =>
                containerRegistry.RegisterSingletonForAggregation<IVideoPersistentSettings, IPersistentSettings, VideoPersistentSettings>());

            // These contracts are registered through the base class helper rather than a Register
            // lambda, so the module keeps no per-type key for them.
            RegisterAggregatedService<IIconResolver, IconResolver>();
            RegisterAggregatedService<ITileViewModelBuilder, CameraTileViewModelBuilder>();
            RegisterAggregatedService<IRoleVersionSpecificPrivilegeResolver, RoleVersionSpecificPrivilegeResolver>();

            // The tile template selector is registered with Register, not RegisterSingleton,
            // unlike the thumbnail and watermark services below.
            Register<ITileTemplateSelector>(containerRegistry =>
            containerRegistry.Register<ITileTemplateSelector, VideoTileDataTemplateSelector>());

            // CameraFavoritesProvider is registered under three contracts here and at the two
            // aggregated registrations that follow. Each is a separate registration, so changing
            // the class's constructor affects all three.
            Register<ICameraFavoritesProvider>(containerRegistry =>
                containerRegistry.Register<ICameraFavoritesProvider, CameraFavoritesProvider>());

            Register<ICameraBuildOptionsFactory>(containerRegistry =>
                containerRegistry.Register<ICameraBuildOptionsFactory, CameraBuildOptionsFactory>());

            RegisterAggregatedService<IFavoritesProvider, CameraFavoritesProvider>();
            RegisterAggregatedService<IEntityFavoritesProvider, CameraFavoritesProvider>();

            // Thumbnail service and manager are singletons. OnInitialized calls Init on the
            // service, so every later consumer gets that initialized instance; switching this to
            // Register would leave later resolutions uninitialized.
            Register<IThumbnailService>(containerRegistry => containerRegistry.RegisterSingleton<IThumbnailService, ThumbnailService>());
            Register<IThumbnailManager>(containerRegistry => containerRegistry.RegisterSingleton<IThumbnailManager, ThumbnailManager>());
            // The services from here down to the snapshot service use Register, so no shared
            // instance is requested for them, in contrast to the two thumbnail registrations
            // above.
            Register<IVideoStreamAvailabilityService>(containerRegistry => containerRegistry.Register<IVideoStreamAvailabilityService, VideoStreamAvailabilityService>());
            Register<ICameraPresenterService>(containerRegistry => containerRegistry.Register<ICameraPresenterService, CameraPresenterService>());
            Register<IVideoFeedFactory>(containerRegistry => containerRegistry.Register<IVideoFeedFactory, VideoFeedFactory>());
            // The three feed behaviors are registered under their concrete classes, so consumers
            // must ask for the class itself rather than an interface.
            Register<VideoFeedConnectionTrailBehavior>(containerRegistry => containerRegistry.Register<VideoFeedConnectionTrailBehavior, VideoFeedConnectionTrailBehavior>());
            Register<VideoFeedPlaybackControllerBehavior>(containerRegistry => containerRegistry.Register<VideoFeedPlaybackControllerBehavior, VideoFeedPlaybackControllerBehavior>());
            Register<VideoFeedErrorHandlingBehavior>(containerRegistry => containerRegistry.Register<VideoFeedErrorHandlingBehavior, VideoFeedErrorHandlingBehavior>());
            Register<ISupportedVideoStreamService>(containerRegistry => containerRegistry.Register<ISupportedVideoStreamService, SupportedVideoStreamService>());
            Register<IVideoSnapshotService>(containerRegistry => containerRegistry.Register<IVideoSnapshotService, VideoSnapshotService>());

            // models
            Register<ICameraTileModel>(containerRegistry => containerRegistry.Register<ICameraTileModel, CameraTileModel>());
            // Player, timeline, controls and PTZ models each get their own registration so they
            // can be resolved independently of the camera tile model above.
            Register<IVideoPlayerModel>(containerRegistry => containerRegistry.Register<IVideoPlayerModel, VideoPlayerModel>());
            Register<ITimelineModel>(containerRegistry => containerRegistry.Register<ITimelineModel, TimelineModel>());
            Register<IVideoPlayerControlsModel>(containerRegistry => containerRegistry.Register<IVideoPlayerControlsModel, VideoPlayerControlsModel>());
            Register<IPtzControlModel>(containerRegistry => containerRegistry.Register<IPtzControlModel, PtzControlModel>());

            // implementations
            Register<IVideoClientStreamImp>(containerRegistry => containerRegistry.Register<IVideoClientStreamImp, VideoClientStreamImp>());
            // The info contract maps to VideoClientVideoStreamInfoImp; the class name differs in
            // pattern from its siblings, so keep it as written when editing.
            Register<IVideoClientStreamInfoImp>(containerRegistry => containerRegistry.Register<IVideoClientStreamInfoImp, VideoClientVideoStreamInfoImp>());
            Register<IVideoClientTaskSynchronizer>(containerRegistry => containerRegistry.Register<IVideoClientTaskSynchronizer, VideoClientTaskSynchronizer>());
            Register<IVideoClientStreamSelectorImp>(containerRegistry => containerRegistry.Register<IVideoClientStreamSelectorImp, VideoClientStreamSelectorImp>());
            Register<IVideoClientTimeControlImp>(containerRegistry => containerRegistry.Register<IVideoClientTimeControlImp, VideoClientTimeControlImp>());
            Register<IVideoClientTimelineEventsSourceImp>(containerRegistry => containerRegistry.Register<IVideoClientTimelineEventsSourceImp, VideoClientTimelineEventsSourceImp>());
            Register<IVideoClientPTZControlImp>(containerRegistry => containerRegistry.Register<IVideoClientPTZControlImp, VideoClientPTZControlImp>());

            // components
            RegisterComponent<VideoWidgetBuilder>();
            // Each builder is added with RegisterComponent, which takes no contract type, unlike
            // the Register calls above.
            RegisterComponent<CameraTileViewBuilder>();
            RegisterComponent<AreaTileViewBuilder>();
            RegisterComponent<DisplayVideoEnvelopeBuilder>();
            RegisterComponent<SequenceWidgetBuilder>();
            RegisterComponent<TileLayoutWidgetBuilder>();
            RegisterComponent<CompositeWidgetBuilder>();

            // page
            RegisterPageDescriptor(new CameraEventsReportPageDescriptor(PageContexts.MainMenu));

            // pages
            Register<AddBookmarkPage>(containerRegistry => containerRegistry.RegisterForNavigation<AddBookmarkPage>("{3F21D564-1676-40C6-904E-02AB5BE422AD}"));
            // Navigation keys come from page Id constants. Inside this namespace, Pages.Pages
            // resolves to the Pages class in the module's Pages namespace.
            Register<VideoPlayerPage>(containerRegistry => containerRegistry.RegisterForNavigation<VideoPlayerPage>(Pages.Pages.VideoPlayer.Id));
            Register<CameraEventsReportFilterPage>(containerRegistry => containerRegistry.RegisterForNavigation<CameraEventsReportFilterPage>(Pages.Pages.CameraEventsReportFilter.Id));
            Register<MultiVideoPlayerPage>(containerRegistry => containerRegistry.RegisterForNavigation<MultiVideoPlayerPage>(Pages.Pages.MultiVideoPlayer.Id));
            // TimeSelector's Id lives in a different Pages class, so it is written with its full
            // namespace to avoid the clash with the module's own Pages namespace.
            Register<TimeSelectorPage>(containerRegistry => containerRegistry.RegisterForNavigation<TimeSelectorPage>(Lantedor.Mobile.Windows.Controls.Pages.Pages.TimeSelector.Id));

            // The flag is read once, while types are registered. If it is off, LiveStreamPage has
            // no navigation key, and navigating to LiveStreaming.Id cannot resolve this page.
            if (WorkspaceSecurityCenterClient.FeatureManager.IsEnabled(KnownFeatures.MobileVideoStreamingId))
            {
                // LiveStreaming.Id is reached unqualified through the using static import of
                // Lantedor.Mobile.Interfaces.Pages.
                Register<LiveStreamPage>(containerRegistry => containerRegistry.RegisterForNavigation<LiveStreamPage>(LiveStreaming.Id));
            }

            // Both are singletons so that the instances created in OnInitialized are the shared
            // ones. With Register, each resolution would create a fresh instance, and the one
            // built at startup would serve nobody.
            Register<IVideoWatermarkService>(containerRegistry => containerRegistry.RegisterSingleton<IVideoWatermarkService, VideoWatermarkService>());
            Register<IVideoClientService>(containerRegistry => containerRegistry.RegisterSingleton<IVideoClientService, VideoClientService>());

            // Broadcast events
            Register<VideoSnapshotProcessedEvent>(containerRegistry => containerRegistry.RegisterForEventBroadcasting<VideoSnapshotProcessedEvent>());

            // external actions
            Register<LiveStreamExternalAction>(containerRegistry => containerRegistry.RegisterForAggregation<IExternalModuleAction<SideMenuContext>, LiveStreamExternalAction>());

            // External camera links handler
            Register<OpenCameraFromLinkHandler>(containerRegistry =>
                containerRegistry.RegisterForAggregation<ILinkHandler, OpenCameraFromLinkHandler>());

            // The recording timer is a singleton, so every consumer shares one instance. It is not
            // resolved in OnInitialized, so it is created on first request.
            Register<ICameraRecordingTimerService>(containerRegistry =>
                containerRegistry.RegisterSingleton<ICameraRecordingTimerService, CameraRecordingTimerService>());

            // Registered as a singleton so the instance created in OnInitialized is the one kept
            // for the app's lifetime.
            Register<IInCallCameraStopperService>(containerRegistry =>
                containerRegistry.RegisterSingleton<IInCallCameraStopperService, InCallCameraStopperService>());
        }

        /// <summary>
        /// Resolve instance of services.
        /// </summary>
        protected override void OnInitialized(IContainerProvider containerProvider)
        {
            // Runs after all registrations exist. Resolving here creates the singleton, and Init
            // must be called on it before other code uses it.
            containerProvider.Resolve<IThumbnailService>().Init();
            containerProvider.Resolve<IVideoWatermarkService>(); // This will start the watermark service
            containerProvider.Resolve<IVideoClientService>(); // This will start the video client service wrapper
            // The result is discarded; resolving forces the singleton to be created now rather
            // than on first request elsewhere.
            containerProvider.Resolve<IInCallCameraStopperService>();
        }
    }
}
