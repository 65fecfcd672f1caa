/*
 * Wires the Sipelia calling feature into the workspace. OnRegisterTypes adds services, pages and
 * components to the container. OnInitialized then builds the long-lived services at once and
 * starts telephony initialization. VerifyModuleValidityAsync decides whether the module can be
 * used, and on success stores the plugin role instance id in a field. The SipeliaConnectionDetails
 * delegate reads that field, together with a client id that is fixed for this module instance. So
 * SipeliaConnectionDetails should only be resolved after the validity check has run.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data;
using Lantedor.Mobile.Sipelia.ExternalActions;
using Lantedor.Mobile.Sipelia.Helpers;
using Lantedor.Mobile.Sipelia.Maps;
using Lantedor.Mobile.Sipelia.Notifications;
using Lantedor.Mobile.Sipelia.Pages.Views;
using Lantedor.Mobile.Sipelia.Services.AddressBook;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Sipelia.Services.API;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Camera;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Sipelia.Services.Microphone;
using Lantedor.Mobile.Sipelia.Services.Signaling;
using Lantedor.Mobile.Sipelia.Services.Signaling.Interfaces;
using Lantedor.Mobile.Sipelia.Widgets;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia;

/// <summary>
/// Workspace module for Sipelia calls, whose feature publishing, feature availability and privilege
/// usage are declared by the attributes on this line and the next two.
/// </summary>
[FeaturePublishing(typeof(FeaturePublisher))]
[FeatureAvailability("{98b0b900-64de-4fa7-a1c8-ab5c8b87d9fd}")]
[PrivilegeUsage("{00000999-6638-456E-A974-07F1281F8AE8}")]
public sealed class Module : WorkspaceModuleBase
{
    /// <summary>
    /// The instance id of the API plugin role, found when the module validity is verified.
    /// </summary>
    private Guid _sipeliaApiPluginId;

    /// <summary>
    /// The device id sent to the sipelia server.
    /// </summary>
    private readonly Guid _uniqueClientId = Guid.NewGuid();

    /// <summary>
    /// Read only in OnRegisterTypes, where one flag decides whether the intercom map object
    /// providers are registered at all.
    /// </summary>
    private readonly IFeatureFlagService _featureFlagService;
    /// <summary>
    /// Only handed to ModuleHelper when checking whether the user can receive mobile calls.
    /// </summary>
    private readonly ISerializationService _serializationService;
    /// <summary>
    /// Used for the warning and information messages written during the validity check.
    /// </summary>
    private readonly Microsoft.Extensions.Logging.ILogger _logger;

    public Module(
        WorkspaceModuleParameters parameters,
        IFeatureFlagService featureFlagService,
        ISerializationService serializationService,
        ILoggerFactory loggerFactory)
        : base(parameters)
    {
            _featureFlagService = featureFlagService;
            _serializationService = serializationService;
            // All messages from this module go under the single category name given here.
            _logger = loggerFactory.CreateLogger("ModuleSipelia");
        }

    /// <summary>
    /// Resolving each service here makes the container build it now rather than on first use. The
    /// results are thrown away because all eight are registered below as singletons, so the
    /// container keeps the built instances.
    /// </summary>
    protected override void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<IAddressBookService>();
        containerProvider.Resolve<IRtcServersService>();
        containerProvider.Resolve<ICallService>();
        containerProvider.Resolve<ICallHistoryStorageService>();
        containerProvider.Resolve<ICallHistoryService>();
        containerProvider.Resolve<IAttachedEntitiesService>();
        containerProvider.Resolve<IVoIPPushNotificationListenerService>();
        containerProvider.Resolve<INavigateOutOfCallService>();

        // The null-conditional skips initialization if no initializer is resolved. FireAndForget
        // lets OnInitialized return without waiting for InitializeAsync to finish.
        containerProvider.Resolve<ITelephonySystemInitializer>()?.InitializeAsync().FireAndForget();
    }

    /// <summary>
    /// Each Register call is keyed by the type it makes available. RegisterSingleton entries share
    /// one instance, while the plain Register entries are not declared as singletons.
    /// </summary>
    protected override void OnRegisterTypes()
    {
        // The delegate runs each time SipeliaConnectionDetails is resolved, so the values it gets
        // are those the fields hold at that moment.
        Register<SipeliaConnectionDetails>(containerRegistry =>
            containerRegistry.RegisterDelegate(RegisterSipeliaIdentifiers));

        // A singleton, so every consumer shares one server-sent event listener.
        Register<ISipeliaServerSentEventListener>(containerRegistry =>
            containerRegistry.RegisterSingleton<ISipeliaServerSentEventListener, SipeliaServerSentEventListener>()
        );

        Register<ISipeliaRestQueryServiceFactory>(containerRegistry =>
            containerRegistry.Register<ISipeliaRestQueryServiceFactory, SipeliaRestQueryServiceFactory>()
        );

        Register<IDeviceSanitizer>(containerRegistry =>
            containerRegistry.Register<IDeviceSanitizer, DeviceSanitizer>()
        );

        Register<IContactSanitizer>(containerRegistry =>
            containerRegistry.Register<IContactSanitizer, ContactSanitizer>()
        );

        Register<IRtcServerSanitizer>(containerRegistry =>
            containerRegistry.Register<IRtcServerSanitizer, RtcServerSanitizer>()
        );

        Register<IAddressBookApiService>(containerRegistry =>
            containerRegistry.Register<IAddressBookApiService, AddressBookApiService>()
        );

        Register<IAttachedEntitiesApiService>(containerRegistry =>
            containerRegistry.Register<IAttachedEntitiesApiService, AttachedEntitiesApiService>()
        );

        Register<ICallSseListener>(containerRegistry =>
            containerRegistry.Register<ICallSseListener, CallSseListener>()
        );

        Register<ICallSignalingApiService>(containerRegistry =>
            containerRegistry.Register<ICallSignalingApiService, CallSignalingApiService>()
        );

        Register<ISignalingServiceFactory>(containerRegistry =>
            containerRegistry.Register<ISignalingServiceFactory, SignalingServiceFactory>()
        );

        Register<IAddressBookService>(containerRegistry =>
            containerRegistry.RegisterSingleton<IAddressBookService, AddressBookService>()
        );

        // Registers one WebRtcCameraService singleton and exposes it under three more interfaces.
        // Each delegate resolves the controller interface, so all four names lead to the same
        // instance. The as casts give null, not an exception, if that instance does not implement
        // the requested interface.
        Register<IWebRtcCameraControllerService>(containerRegistry =>
        {
            containerRegistry.RegisterSingleton<IWebRtcCameraControllerService, WebRtcCameraService>();
            containerRegistry.RegisterDelegate<IWebRtcCameraService>(context =>
                context.Resolve(typeof(IWebRtcCameraControllerService)) as IWebRtcCameraService);
            containerRegistry.RegisterDelegate<IWebRtcCameraStateControllerService>(context =>
                context.Resolve(typeof(IWebRtcCameraControllerService)) as IWebRtcCameraStateControllerService);
            containerRegistry.RegisterDelegate<IWebRtcCameraTrackControllerService>(context =>
                context.Resolve(typeof(IWebRtcCameraControllerService)) as IWebRtcCameraTrackControllerService);
        });

        // Same pattern as the camera: one microphone controller singleton, also reachable as
        // IWebRtcMicrophoneService.
        Register<IWebRtcMicrophoneControllerService>(containerRegistry =>
        {
            containerRegistry.RegisterSingleton<IWebRtcMicrophoneControllerService, WebRtcMicrophoneControllerService>();
            containerRegistry.RegisterDelegate<IWebRtcMicrophoneService>(context =>
                context.Resolve(typeof(IWebRtcMicrophoneControllerService)) as IWebRtcMicrophoneService);
        });

        Register<IRtcServersApiService>(containerRegistry =>
            containerRegistry.Register<IRtcServersApiService, RtcServersApiService>()
        );
        
        // The API service above is a plain registration, while RtcServersService is a singleton
        // that OnInitialized also resolves at start-up.
        Register<IRtcServersService>(containerRegistry =>
            containerRegistry.RegisterSingleton<IRtcServersService, RtcServersService>()
        );

        Register<IDeviceVideoCapabilityService>(containerRegistry =>
            containerRegistry.Register<IDeviceVideoCapabilityService, DeviceVideoCapabilityService>()
        );

        Register<IWebRtcCallFactory>(containerRegistry =>
            containerRegistry.Register<IWebRtcCallFactory, WebRtcCallFactory>()
        );

        Register<ICallFactory>(containerRegistry =>
            containerRegistry.Register<ICallFactory, CallFactory>()
        );

        Register<ISDPCallModeResolutionService>(containerRegistry =>
            containerRegistry.Register<ISDPCallModeResolutionService, SDPCallModeResolutionService>()
        );

        Register<IConnectionWatchdogFactory>(containerRegistry =>
            containerRegistry.Register<IConnectionWatchdogFactory, ConnectionWatchdogFactory>()
        );

        Register<IAddressBookTabsGenerator>(containerRegistry =>
            containerRegistry.Register<IAddressBookTabsGenerator, AddressBookTabsGenerator>()
        );

        Register<ICallService>(containerRegistry =>
            containerRegistry.RegisterSingleton<ICallService, CallService>()
        );

        Register<ICallHistoryStorageService>(containerRegistry =>
            containerRegistry.RegisterSingleton<ICallHistoryStorageService, CallHistoryStorageService>()
        );

        Register<ICallHistoryService>(containerRegistry =>
            containerRegistry.RegisterSingleton<ICallHistoryService, CallHistoryService>()
        );

        Register<IAttachedEntitiesService>(containerRegistry =>
            containerRegistry.RegisterSingleton<IAttachedEntitiesService, AttachedEntitiesService>()
        );

        Register<IVoIPPushNotificationListenerService>(containerRegistry =>
            containerRegistry.RegisterSingleton<IVoIPPushNotificationListenerService,
                VoIPPushNotificationListenerService>()
        );

        Register<INavigateOutOfCallService>(containerRegistry =>
            containerRegistry.RegisterSingleton<INavigateOutOfCallService, NavigateOutOfCallService>()
        );

        // Adds ShowAddressBookAction to the aggregated set of side menu external actions rather
        // than replacing other entries.
        RegisterAggregatedService<IExternalModuleAction<SideMenuContext>, ShowAddressBookAction>();

        // Both pages are registered for navigation under the ids from Data.Pages, which navigation
        // requests must use.
        Register<AddressBookPage>(containerRegistry =>
            containerRegistry.RegisterForNavigation(typeof(AddressBookPage), Data.Pages.AddressBook.Id)
        );

        Register<CallContentPageContainer>(containerRegistry =>
            containerRegistry.RegisterForNavigation<CallContentPageContainer>(Data.Pages.CallContent.Id)
        );

        // The widget, call envelope and navigation envelope builders are registered as components,
        // outside the keyed Register calls.
        RegisterComponent<ContactWidgetBuilder>();
        RegisterComponent<CallEnvelopeBuilder>();
        RegisterComponent<NavigateToCallEnvelope>();
        // The flag is read once during registration, so changing it later has no effect on what
        // this module registered.
        if (_featureFlagService.IsFlagEnabled(FeatureFlags.IntercomOnMapsObjectProvider))
        {
            Register<IContextualTilePluginMapObjectProvider>(registerer =>
                registerer.RegisterSingleton<IContextualTilePluginMapObjectProvider,
                    ContextualTilePluginMapObjectProvider>());
            RegisterIntercomMapObjectProvider();
            RegisterComponent<IntercomMapObjectViewBuilder>();
        }
    }

    /// <summary>
    /// Builds a chain of registrations. ITilePluginMapObjectProvider resolves
    /// IIntercomMapObjectProvider, which in turn resolves the IntercomMapObjectProvider component.
    /// Map consumers and intercom consumers therefore reach the provider through the same delegate
    /// path.
    /// </summary>
    private void RegisterIntercomMapObjectProvider()
    {
        RegisterComponent<IntercomMapObjectProvider>();
        Register<IIntercomMapObjectProvider>(containerRegistry =>
        {
            containerRegistry.RegisterDelegate<IIntercomMapObjectProvider>(containerProvider =>
                containerProvider.Resolve<IntercomMapObjectProvider>());
        });
        // The as cast yields null for this aggregated entry if the resolved provider does not
        // implement ITilePluginMapObjectProvider.
        RegisterAggregatedService<ITilePluginMapObjectProvider>(containerRegistry =>
            containerRegistry.Resolve<IIntercomMapObjectProvider>() as ITilePluginMapObjectProvider);
    }

    /// <summary>
    /// Runs two checks in order. First it looks for the Sipelia mobile plugin role, then it asks
    /// the server whether the current user is set up for mobile calls. The second check needs the
    /// role instance id from the first.
    /// </summary>
    protected override async Task<bool> VerifyModuleValidityAsync()
    {
        // Verify if the plugin role exists.
        var (sipeliaMobileRoleExists, sipeliaMobileRoleInstanceId) = await ModuleHelper.FindSipeliaMobilePluginRoleInstanceId(WorkspaceSecurityCenterClient);
        // When the role is missing it returns false at once, without touching _sipeliaApiPluginId
        // and without a server query.
        if (sipeliaMobileRoleExists == false)
        {
            _logger.LogWarning("SipeliaModuleValidity: Sipelia mobile role is not added");
            return false;
        }
        // Stored so that RegisterSipeliaIdentifiers can later put the same role id into
        // SipeliaConnectionDetails.
        _sipeliaApiPluginId = sipeliaMobileRoleInstanceId;
        _logger.LogInformation("SipeliaModuleValidity: Sipelia Mobile plugin role was found {pluginId}",
            _sipeliaApiPluginId);

        // Verify if the user is configured to receive Mobile calls.
        var restQueryService = new RestQueryService(WorkspaceSecurityCenterClient, _sipeliaApiPluginId, _uniqueClientId);
        // The module's validity is whatever ModuleHelper reports for this user. The query goes
        // through a RestQueryService built from the role id just found and this instance's client
        // id.
        return await ModuleHelper.IsUserConfiguredToReceiveMobileCalls(restQueryService, _serializationService);
    }

    /// <summary>
    /// The container provider argument is ignored. Each call builds a new SipeliaConnectionDetails
    /// from the current field values.
    /// </summary>
    private SipeliaConnectionDetails RegisterSipeliaIdentifiers(IContainerProvider b)
    {
        return new SipeliaConnectionDetails(_sipeliaApiPluginId, _uniqueClientId);
    }
}
