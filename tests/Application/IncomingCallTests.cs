using Lantedor.Mobile.Application.Pages.Calls;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Sipelia.Data;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Helpers;
using Lantedor.Mobile.Sipelia.Services.API;
using Lantedor.Tests.Controls;
using Lantedor.Tests.Server;
using Lantedor.Tests.Sipelia;
using Lantedor.Tests.Start;
using Lantedor.Workspace.Calls;
using Lantedor.Workspace.Events;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Application;

/// <summary>
/// A VoIP call pushed to the phone: the incoming call page shows the caller and answers or
/// declines through the phone's call screen.
/// </summary>
public sealed class IncomingCallTests
{
    /// <summary>
    /// Plays both the phone's VoIP push handler and silent sign-in, and records what the call
    /// screen is told to do.
    /// </summary>
    private sealed class Phone : IVoIPPushNotificationHandler, ISilentSignInService
    {
        public List<string> Actions { get; } = [];
        public bool IsCallAnswered { get; private set; }
        public void Initialize(bool isCallAnswered) => IsCallAnswered = isCallAnswered;
        /// <summary>
        /// Every incoming call request is accepted.
        /// </summary>
        public Task<IncomingCallResponseCode> RequestIncomingCallAsync(Guid callId, WebRtcCallDetails callDetails, bool isCallAnswered) =>
            Task.FromResult(IncomingCallResponseCode.Success);
        public void AnswerCall() => Actions.Add("answer");
        public void DeclineCall() => Actions.Add("decline");
        public void TerminateApplication() => Actions.Add("terminate");
        public Task SignInAsync() => Task.CompletedTask;
        public Task<bool> VerifyCanSilentSignInAsync() => Task.FromResult(true);
    }

    [Fact]
    public async Task The_page_shows_the_caller_answers_or_declines_and_reports_a_failed_call()
    {
        var phone = new Phone();
        var payloads = new VoIPPushNotificationPayloadEvent();
        VoIPPushNotificationPayload published = null;
        payloads.Subscribe(payload => published = payload);
        // The same Phone fills both roles the initiator takes.
        var initiator = new VoIPPushNotificationCallInitiator(phone, phone, payloads, NullLogger<VoIPPushNotificationCallInitiator>.Instance);
        var callId = Guid.NewGuid();
        // The name and number become the page's main and secondary text.
        var caller = new ExternalContact(Guid.NewGuid(), "Front desk", "4021", default, default, default, false, false, true);
        await initiator.InitializeAsync(new StartIncomingVoIPCallRequest(callId, "bridge", caller, "sdp", false));
        // The payload is published asynchronously, so the page is built only once this call's
        // payload is out.
        await SettingsAndDiagnosticsTests.WaitUntil(() => published?.IncomingCallPushRequest.CallId == callId);

        var container = new DryIocContainerExtension();
        // The controller factory resolves the initiator from this container.
        container.RegisterInstance(typeof(IVoIPPushNotificationCallInitiator), initiator);
        var results = new VoIPPushNotificationResultEvent();
        var page = new IncomingCallPageViewModel(null, new VoIPIncomingCallControllerFactory(container), results, new ApplicationBootstrapService(), new IntervalTimer(),
            NullLogger<IncomingCallPageViewModel>.Instance, new CommandBuilder(), null);
        await page.InitializeAsync(new IncomingCallNavigationParameter { IsForPushNotificationCall = true });
        Assert.Equal(("Front desk", "4021"), (page.MainText, page.SecondaryText));

        page.AnswerCommand.Execute(null);
        page.DeclineCommand.Execute(null);
        // Both commands act asynchronously, so the test waits for both actions.
        await SettingsAndDiagnosticsTests.WaitUntil(() => phone.Actions.Count == 2);
        Assert.True(page.IsCallAnswered);
        Assert.Equal(["answer", "decline"], phone.Actions);

        // A result for another call id leaves the page as it is. Only this call's failure shows
        // the error.
        results.Publish(new PushNotificationCallResult(Guid.NewGuid(), false), false);
        Assert.Equal("Front desk", page.MainText);
        results.Publish(new PushNotificationCallResult(callId, false), false);
        Assert.Equal("Error", page.MainText);
    }
}

/// <summary>
/// An incoming call as a new user meets it: a call the guard places to the signed-in administrator is pushed
/// to the administrator's phone; declined on its call screen, it ends on the guard's side as rejected.
/// </summary>
[Collection(AppStartCollection.Name)]
public sealed class DeclinedCallTests(StandInServer server) : IClassFixture<StandInServer>
{
    [Fact]
    public async Task A_pushed_call_declined_on_the_phone_is_rejected_to_the_caller()
    {
        var serialization = new SerializationService();
        var guard = new WorkspaceSecurityCenterClient(null, new UserTokenPrivilegesHelper(), null, NullLogger<WorkspaceSecurityCenterClient>.Instance);
        // The guard signs in on a client of its own, apart from the administrator the app signs
        // in.
        await guard.LogonAsync(new MobileBasicLogonInfo(server.Address, "guard", "Guard123"), CancellationToken.None);
        var (_, roleId) = await ModuleHelper.FindSipeliaMobilePluginRoleInstanceId(guard);
        var role = new IntercomServerTests.RoleQueries(guard, new SipeliaConnectionDetails(roleId, Guid.NewGuid()));
        // Ringing and reject signals arrive on the role's event stream, keyed by bridge id.
        using var stream = IntercomServerTests.Listen(guard, role);
        using var signals = new CallSseListener(stream, serialization, NullLogger<CallSseListener>.Instance);
        var (ringing, rejected) = (new List<string>(), new List<string>());
        // Handlers run on the listener's thread while the test reads the lists, hence the locks.
        signals.RingingReceived += (_, payload) => { lock (ringing) ringing.Add(payload.BridgeId); };
        signals.RejectReceived += (_, payload) => { lock (rejected) rejected.Add(payload.BridgeId); };
        bool Seen(List<string> bridges, string bridge) { lock (bridges) return bridges.Contains(bridge); }
        var caller = new CallSignalingApiService(role, serialization, NullLogger<CallSignalingApiService>.Instance);
        var call = Task.Run(async () =>
        {
            // Until the administrator's phone has registered for pushes, a call is rejected at once.
            for (var i = 0; i < 120; i++)
            {
                // A minimal audio offer. Its id is the bridge the signals name.
                var placed = await caller.SendOfferAsync(new OfferPayload("2001", new Offer(SignalingMessageType.offer, "v=0\r\no=- 1 1 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\nm=audio 9 UDP/TLS/RTP/SAVPF 111\r\na=sendrecv\r\n")));
                // Each attempt ends in either ringing or a rejection before the next one.
                await SettingsAndDiagnosticsTests.WaitUntil(() => Seen(ringing, placed.Id) || Seen(rejected, placed.Id));
                if (Seen(ringing, placed.Id))
                {
                    return placed.Id;
                }

                // Up to 120 attempts, a quarter second apart, give the phone time to register.
                await Task.Delay(250);
            }

            // Null when no attempt ever rang.
            return null;
        });

        // The declined call is listed in the administrator's recents once the app has answered it.
        AppStartTests.Start(string.Join("\n", [
            .. DrawerWidgetTests.SignInAsAdministrator(server.Address), "wait 20 Favorites", "wait 60 Decline", "tap Decline",
            "menu", "tap Call", "back", "wait 10 Recents", "tap Recents", "wait 10 Guard post", "quit", ""]), "--server", server.Address);

        var bridge = await call;
        // Declining on the phone reaches the guard as a reject for the same bridge.
        await SettingsAndDiagnosticsTests.WaitUntil(() => Seen(rejected, bridge));
    }
}
