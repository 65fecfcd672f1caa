/*
 * Places intercom calls through the module's call service, built in a container the way the module
 * registers its parts. The calls go against the server's intercom role and the host's WebRTC,
 * native call and speaker parts. Phone() wires the container, resolves the call history first, and
 * waits until the administrator shows available. PhoneCalls records each state the call service
 * raises, and WaitFor polls that record. Tests drive the call or its screens, then wait for the
 * state they expect. Parts the call does not use are proxies that return defaults.
 */
using System.Reflection;
using Lantedor.Host.AppDevice;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Converters;
using Lantedor.Mobile.Sipelia.Data;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Helpers;
using Lantedor.Mobile.Sipelia.Pages.ViewModels;
using Lantedor.Mobile.Sipelia.Services.AddressBook;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Sipelia.Services.API;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Camera;
using Lantedor.Mobile.Sipelia.Services.Microphone;
using Lantedor.Mobile.Sipelia.Services.Signaling;
using Lantedor.Mobile.Sipelia.Services.Signaling.Interfaces;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.SDP;
using Lantedor.Tests.General;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Sipelia;

/// <summary>
/// Calls placed by the intercom module's call service against the stand-in, the phone's call parts
/// standing in for the device: the ongoing-call screen's controls, and the recents list.
/// </summary>
public sealed class CallTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    /// <summary>
    /// Id of the administrator contact whose status Phone() polls before any call is placed.
    /// </summary>
    private static readonly Guid Admin = new("e5e70000-0000-4000-8000-000000000001");

    [Fact]
    public async Task An_intercom_call_is_held_resumed_muted_put_on_the_speaker_and_hung_up_then_listed_in_recents()
    {
        using var phone = await Phone();
        // StartCallAsync only reports whether the call was placed; its states then arrive through
        // CallStateChanged.
        Assert.True(await phone.Calls.StartCallAsync(1001, CallMode.AudioOnly));
        var call = await phone.WaitFor(CallState.Ongoing);
        var screen = phone.Resolve<CallOngoingControlViewModel>();
        // The screen is initialised with this call's info so its commands act on it.
        await screen.InitializeAsync(new CallInfoParameters(call));

        Assert.True(await phone.Calls.HoldAsync(call.Id));
        var held = await phone.WaitFor(CallState.LocallyHeld);
        // The converter has to enable unhold for the locally held state; the on-hold screen's
        // command relies on that.
        Assert.True(new CallStateToUnholdEnabledConverter().Convert(held.State));
        var onHold = phone.Resolve<CallOnHoldControlViewModel>();
        await onHold.InitializeAsync(new CallInfoParameters(held));
        // Unhold goes through the on-hold screen's command rather than the service; the wait below
        // checks the call returns to Ongoing.
        onHold.UnholdCommand.Execute(null);
        await phone.WaitFor(CallState.Ongoing);

        screen.MuteMicrophoneCommand.Execute(null);
        screen.ToggleSpeakerCommand.Execute(null);
        // Muting is checked on the screen and on the microphone service, which the container
        // resolves to the same singleton controller.
        Assert.True(screen.IsMicrophoneMuted && phone.Resolve<IWebRtcMicrophoneService>().IsMuted);
        // The speaker toggle is seen on the host phone line registered as ISpeakerphoneController.
        Assert.True(phone.Resolve<ISpeakerphoneController>().IsSpeakerphoneOn);

        screen.HangUpCommand.Execute(null);
        await phone.WaitFor(CallState.Ended);
        var recents = phone.Resolve<RecentCallListControlViewModel>();
        await recents.InitializeAsync(null);
        // The history was resolved before the call, so this call gives exactly one entry, outgoing
        // and not rejected.
        var recent = Assert.Single(recents.FilteredCallHistory);
        Assert.Equal(("Reception desk", CallDirection.Outgoing, false), (recent.OtherParty.Name, recent.Direction, recent.WasRejected));
    }

    [Fact]
    public async Task A_call_to_an_offline_intercom_is_rejected_and_listed_in_recents_as_rejected()
    {
        using var phone = await Phone();

        // The result is not asserted; the wait below expects the call to end rejected.
        await phone.Calls.StartCallAsync(1002, CallMode.AudioOnly);
        await phone.WaitFor(CallState.Rejected);

        var recents = phone.Resolve<RecentCallListControlViewModel>();
        await recents.InitializeAsync(null);
        var recent = Assert.Single(recents.FilteredCallHistory);
        // The rejected entry keeps the contact's name and has WasRejected set.
        Assert.Equal(("Loading dock intercom", true), (recent.OtherParty.Name, recent.WasRejected));
    }

    /// <summary>
    /// The module's call parts as it registers them, signed in as the administrator, with the
    /// phone's call screen, WebRTC library and audio route; the rest of the app answers nothing.
    /// </summary>
    private async Task<PhoneCalls> Phone()
    {
        // The intercom role's id is looked up on the server and paired with a new Guid for this
        // phone's connection details.
        var (found, roleId) = await ModuleHelper.FindSipeliaMobilePluginRoleInstanceId(session.Client);
        Assert.True(found);
        var details = new SipeliaConnectionDetails(roleId, Guid.NewGuid());
        var container = new DryIocContainerExtension();
        // The open generic registration gives every ILogger<T> a NullLogger<T>.
        container.Register(typeof(ILogger<>), typeof(NullLogger<>));
        container.RegisterInstance(typeof(ILogger), NullLogger.Instance);
        container.RegisterInstance(typeof(ILoggerFactory), NullLoggerFactory.Instance);
        container.RegisterInstance(typeof(IWorkspaceSecurityCenterClient), session.Client);
        container.RegisterInstance(typeof(IUserIdentityClaimsService), session.Claims);
        container.RegisterInstance(typeof(IToastMessageService), session);
        container.RegisterInstance(typeof(IThreadService), session.Threads);
        container.RegisterInstance(typeof(ICommandBuilder), session.Commands);
        container.RegisterInstance(typeof(ISerializationService), new SerializationService());
        // A new temporary directory per phone, so call history never carries over between tests.
        container.RegisterInstance(typeof(IPersistentStorageService), new PersistentStorageService(Path.Combine(Path.GetTempPath(), "lantedor-calls-" + Guid.NewGuid().ToString("N"))));
        // The REST queries and the event connection come from IntercomServerTests, both over the
        // session's signed-in client.
        container.RegisterInstance(typeof(ISipeliaRestQueryServiceFactory), new IntercomServerTests.RoleQueries(session.Client, details));
        var connection = new IntercomServerTests.Connection(session.Client);
        // One connection object is passed as both connection arguments of the listener.
        container.RegisterInstance(typeof(ISipeliaServerSentEventListener), new SipeliaServerSentEventListener(new ServerSentEventReceiver(NullLogger<ServerSentEventReceiver>.Instance),
            connection, connection, new ConnectionWatchdogFactory(), NullLogger<SipeliaServerSentEventListener>.Instance, details));
        container.Register(typeof(ICallSseListener), typeof(CallSseListener));
        container.Register(typeof(ICallSignalingApiService), typeof(CallSignalingApiService));
        container.Register(typeof(ISignalingServiceFactory), typeof(SignalingServiceFactory));
        container.Register(typeof(IContactSanitizer), typeof(ContactSanitizer));
        container.Register(typeof(IDeviceSanitizer), typeof(DeviceSanitizer));
        container.Register(typeof(IRtcServerSanitizer), typeof(RtcServerSanitizer));
        container.Register(typeof(IAddressBookApiService), typeof(AddressBookApiService));
        container.Register(typeof(IAttachedEntitiesApiService), typeof(AttachedEntitiesApiService));
        container.Register(typeof(IRtcServersApiService), typeof(RtcServersApiService));
        // Singletons, so every resolution of these services shares one instance and its state.
        container.RegisterSingleton(typeof(IRtcServersService), typeof(RtcServersService));
        container.RegisterSingleton(typeof(IAddressBookService), typeof(AddressBookService));
        container.RegisterSingleton(typeof(IAttachedEntitiesService), typeof(AttachedEntitiesService));
        container.Register(typeof(Lantedor.Mobile.Core.Timers.ITimer), typeof(IntervalTimer));
        // One host track creator serves both microphone and camera track requests.
        var tracks = new HostMediaTrackCreator();
        container.RegisterInstance(typeof(IWebRtcMicrophoneTrackCreatorService), tracks);
        container.RegisterInstance(typeof(IWebRtcCameraTrackCreatorService), tracks);
        container.RegisterSingleton(typeof(IWebRtcMicrophoneControllerService), typeof(WebRtcMicrophoneControllerService));
        // The delegate resolves the controller, so both microphone interfaces give the same
        // singleton; the mute check depends on this.
        container.RegisterDelegate(typeof(IWebRtcMicrophoneService), c => c.Resolve(typeof(IWebRtcMicrophoneControllerService)));
        container.RegisterSingleton(typeof(IWebRtcCameraControllerService), typeof(WebRtcCameraService));
        container.RegisterDelegate(typeof(IWebRtcCameraTrackControllerService), c => c.Resolve(typeof(IWebRtcCameraControllerService)));
        container.RegisterInstance(typeof(IDeviceVideoCapabilityService), Nothing<IDeviceVideoCapabilityService>());
        container.RegisterInstance(typeof(IWebRtcPeerConnectionFactoryService), new HostPeerConnectionFactory());
        container.RegisterInstance(typeof(INativeCallService), new HostNativeCallService(TextWriter.Null));
        container.RegisterInstance(typeof(ISpeakerphoneController), new HostPhoneLine(TextWriter.Null));
        container.Register(typeof(IWebRtcCallFactory), typeof(WebRtcCallFactory));
        container.Register(typeof(ICallFactory), typeof(CallFactory));
        container.Register(typeof(ISDPService), typeof(SDPService));
        container.Register(typeof(ISDPCallModeResolutionService), typeof(SDPCallModeResolutionService));
        foreach (var part in new[] { typeof(INavigationService), typeof(IAppCallStateService), typeof(IGlobalToolbarService), typeof(IDeviceInfoService),
                     typeof(INavigateOutOfCallService), typeof(IExternalModuleActionService<SipeliaDoorRequestContext>) })
        {
            // Nothing<T> is private and generic, so reflection builds it for each interface type
            // and the resulting proxy is registered.
            container.RegisterInstance(part, typeof(CallTests).GetMethod(nameof(Nothing), BindingFlags.NonPublic | BindingFlags.Static)!.MakeGenericMethod(part).Invoke(null, null));
        }

        container.RegisterSingleton(typeof(ICallService), typeof(CallService));
        // Storage is resolved from the container, so history uses the same temporary directory as
        // the rest.
        container.RegisterInstance(typeof(ICallHistoryStorageService), new CallHistoryStorageService(new SerializationService(),
            (IPersistentStorageService)container.Resolve(typeof(IPersistentStorageService)), NullLogger<CallHistoryStorageService>.Instance));
        container.RegisterSingleton(typeof(ICallHistoryService), typeof(CallHistoryService));
        // The history listens to the calls before the test does, so a call the test sees end is listed.
        container.Resolve(typeof(ICallHistoryService));
        var phone = new PhoneCalls(container);

        // The call's signalling comes on the role's event stream, open once the stand-in shows the
        // administrator available.
        var book = phone.Resolve<IAddressBookApiService>();
        // Polls up to 40 times, 250 ms apart, about ten seconds. If the administrator never shows
        // available, the phone is still returned and the later waits fail. Single throws if the
        // contact list lacks that id.
        for (var i = 0; i < 40 && (await book.GetContactsAsync()).Value.Single(contact => contact.Id == Admin).Status != ContactStatus.Available; i++)
        {
            await Task.Delay(250);
        }

        return phone;
    }

    /// <summary>
    /// Builds a proxy of T whose every call returns NothingPart's defaults.
    /// </summary>
    private static T Nothing<T>() => DispatchProxy.Create<T, NothingPart>();

    /// <summary>A part of the app the call does not use: every member gives its type's default, tasks completed.</summary>
    public class NothingPart : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            var type = targetMethod.ReturnType;
            // A plain Task return gets a completed task.
            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            // For Task<X> the result type is X; otherwise it is the method's own return type.
            var result = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>) ? type.GetGenericArguments()[0] : type;
            // Value types get a default instance, for example false for bool or 0 for int;
            // reference types and void get null.
            var value = result.IsValueType && result != typeof(void) ? Activator.CreateInstance(result) : null;
            // When the return type was Task<X>, the value is wrapped by Task.FromResult<X>, made
            // through reflection; Task<bool> yields a completed task holding false.
            return result == type ? value : typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(result).Invoke(null, [value]);
        }
    }

    private sealed class PhoneCalls : IDisposable
    {
        private readonly DryIocContainerExtension _container;
        /// <summary>
        /// Every state the call service raised, in order; it is locked because events can arrive on
        /// other threads while WaitFor reads.
        /// </summary>
        private readonly List<CallInfo> _states = [];

        public PhoneCalls(DryIocContainerExtension container)
        {
            _container = container;
            Calls = Resolve<ICallService>();
            // Subscribed in the constructor, so no state raised after the service is resolved is
            // missed.
            Calls.CallStateChanged += (_, call) => { lock (_states) _states.Add(call); };
        }

        public ICallService Calls { get; }

        public T Resolve<T>() => (T)_container.Resolve(typeof(T));

        /// <summary>The call as it was when it last reached <paramref name="state"/>.</summary>
        public async Task<CallInfo> WaitFor(CallState state)
        {
            for (var i = 0; i < 100; i++)
            {
                lock (_states)
                {
                    // Only the latest state counts: a state the call passed through and then left
                    // does not end the wait.
                    if (_states.LastOrDefault()?.State == state)
                    {
                        return _states.Last();
                    }
                }

                // 100 tries, 100 ms apart, give about ten seconds before failing.
                await Task.Delay(100);
            }

            // The failure lists every state seen, in order, showing where the call went instead.
            lock (_states) Assert.Fail($"The call went {string.Join(", ", _states.Select(call => call.State))}, not to {state}");
            return null;
        }

        /// <summary>
        /// Only the server-sent event listener is disposed; the container itself is left as it is.
        /// </summary>
        public void Dispose() => ((IDisposable)Resolve<ISipeliaServerSentEventListener>()).Dispose();
    }
}
