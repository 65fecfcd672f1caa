using Lantedor.Mobile.Application.Pages.Calls;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Workspace.Calls;
using Lantedor.Workspace.Events;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Application;

/// <summary>
/// A VoIP call pushed to the phone: the incoming call page shows the caller and answers or
/// declines through the phone's call screen.
/// </summary>
public sealed class IncomingCallTests
{
    private sealed class Phone : IVoIPPushNotificationHandler, ISilentSignInService
    {
        public List<string> Actions { get; } = [];
        public bool IsCallAnswered { get; private set; }
        public void Initialize(bool isCallAnswered) => IsCallAnswered = isCallAnswered;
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
        var initiator = new VoIPPushNotificationCallInitiator(phone, phone, payloads, NullLogger<VoIPPushNotificationCallInitiator>.Instance);
        var callId = Guid.NewGuid();
        var caller = new ExternalContact(Guid.NewGuid(), "Front desk", "4021", default, default, default, false, false, true);
        await initiator.InitializeAsync(new StartIncomingVoIPCallRequest(callId, "bridge", caller, "sdp", false));
        await SettingsAndDiagnosticsTests.WaitUntil(() => published?.IncomingCallPushRequest.CallId == callId);

        var container = new DryIocContainerExtension();
        container.RegisterInstance(typeof(IVoIPPushNotificationCallInitiator), initiator);
        var results = new VoIPPushNotificationResultEvent();
        var page = new IncomingCallPageViewModel(null, new VoIPIncomingCallControllerFactory(container), results, new ApplicationBootstrapService(), new IntervalTimer(),
            NullLogger<IncomingCallPageViewModel>.Instance, new CommandBuilder(), null);
        await page.InitializeAsync(new IncomingCallNavigationParameter { IsForPushNotificationCall = true });
        Assert.Equal(("Front desk", "4021"), (page.MainText, page.SecondaryText));

        page.AnswerCommand.Execute(null);
        page.DeclineCommand.Execute(null);
        await SettingsAndDiagnosticsTests.WaitUntil(() => phone.Actions.Count == 2);
        Assert.True(page.IsCallAnswered);
        Assert.Equal(["answer", "decline"], phone.Actions);

        results.Publish(new PushNotificationCallResult(Guid.NewGuid(), false), false);
        Assert.Equal("Front desk", page.MainText);
        results.Publish(new PushNotificationCallResult(callId, false), false);
        Assert.Equal("Error", page.MainText);
    }
}
