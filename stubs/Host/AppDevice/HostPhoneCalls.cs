// Stands in for the phone's own call system (Android Telecom, its call screen, lock screen and audio routing) as the app's calls use it.
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.WebRtc;
using Microsoft.Maui.Controls.Internals;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The phone's call screen: an outgoing call is placed at once; an incoming call rings as a dialog
/// the user answers or declines; what the app reports is printed as [call] lines.
/// </summary>
public sealed class HostNativeCallService : INativeCallService
{
    private readonly TextWriter _output;
    private Guid _currentCall;
    private TaskCompletionSource<CallRequestResponse<IncomingCallResponseCode>> _incoming;

    public HostNativeCallService(TextWriter output)
    {
        _output = output;
    }

    /// <summary>
    /// The host's call screen has no buttons of its own once the call is up: nothing is raised.
    /// </summary>
    public event Action<Guid, NativeCallAction> CallActionReceived { add { } remove { } }

    /// <summary>
    /// Set when the user declined a pushed call on the call screen: the app's next request for an
    /// incoming call is answered with the decline, without ringing again.
    /// </summary>
    public bool Declined { get; set; }

    public Task<CallRequestResponse<OutgoingCallResponseCode>> RequestOutgoingCallAsync(Guid callId, WebRtcCallDetails callDetails)
    {
        _currentCall = callId;
        _output.WriteLine($"[call] calling {Describe(callDetails)}");
        return Task.FromResult(OutgoingCallResponseCode.Approved.EmptyResponse());
    }

    public async Task<CallRequestResponse<IncomingCallResponseCode>> RequestIncomingCallAsync(Guid callId, WebRtcCallDetails callDetails)
    {
        _currentCall = callId;
        var incoming = _incoming = new TaskCompletionSource<CallRequestResponse<IncomingCallResponseCode>>(TaskCreationOptions.RunContinuationsAsynchronously);
        var answered = Declined ? Task.FromResult(false) : HostCallScreen.RingAsync(_output, callDetails);
        Declined = false;
        var response = await Task.WhenAny(answered, incoming.Task) == answered
            ? (await answered ? IncomingCallResponseCode.Approved : IncomingCallResponseCode.RejectedByUser).EmptyResponse()
            : await incoming.Task;
        _incoming = null;
        return response;
    }

    public Task<bool> ReserveIncomingCallIdentity(Guid callId, WebRtcCallDetails callDetails)
    {
        _currentCall = callId;
        return Task.FromResult(true);
    }

    public void ReportCallRinging(Guid callId) => Report(callId, "ringing");

    public void ReportCallDialing(Guid callId) => Report(callId, "dialing");

    public void ReportCallActive(Guid callId, VoipCallInfo callInfo) => Report(callId, $"ongoing since {callInfo.StartTime:HH:mm:ss} UTC");

    public void ReportCallHeld(Guid callId) => Report(callId, "on hold");

    public void ReportCallEnded(Guid callId)
    {
        if (callId != _currentCall)
        {
            return;
        }

        _incoming?.TrySetResult(IncomingCallResponseCode.Ended.CreateResponse("Request to end call completed"));
        Report(callId, "ended");
    }

    private void Report(Guid callId, string state)
    {
        if (callId == _currentCall)
        {
            _output.WriteLine($"[call] {state}");
        }
    }

    internal static string Describe(WebRtcCallDetails callDetails) =>
        $"{callDetails.ContactName} ({callDetails.Extension}, {(callDetails.CallMode.IsAudioAndVideo() ? "video" : "audio")})";
}

/// <summary>
/// The phone's incoming call screen, shown as a dialog over the app.
/// </summary>
public static class HostCallScreen
{
    public const string Answer = "Answer";
    public const string Decline = "Decline";

    /// <summary>
    /// Rings until the user answers (true) or declines (false).
    /// </summary>
    public static Task<bool> RingAsync(TextWriter output, WebRtcCallDetails callDetails)
    {
        output.WriteLine($"[call] incoming call from {HostNativeCallService.Describe(callDetails)}");
        return HostPlatform.Dialogs.ShowAlert(null, new AlertArguments("Incoming call", HostNativeCallService.Describe(callDetails), Answer, Decline));
    }
}

/// <summary>
/// The phone's side of a call announced by a VoIP push: the call screen already rang, and the app
/// was started with the user's answer.
/// </summary>
public sealed class HostVoIPPushNotificationHandler : IVoIPPushNotificationHandler
{
    private readonly TextWriter _output;

    public HostVoIPPushNotificationHandler(TextWriter output)
    {
        _output = output;
    }

    public bool IsCallAnswered { get; private set; }

    public void Initialize(bool isCallAnswered) => IsCallAnswered = isCallAnswered;

    public async Task<IncomingCallResponseCode> RequestIncomingCallAsync(Guid callId, WebRtcCallDetails callDetails, bool isCallAnswered)
    {
        IsCallAnswered = isCallAnswered || await HostCallScreen.RingAsync(_output, callDetails);
        return IsCallAnswered ? IncomingCallResponseCode.Approved : IncomingCallResponseCode.RejectedByUser;
    }

    public void AnswerCall()
    {
        IsCallAnswered = true;
        _output.WriteLine("[call] answered on the phone");
    }

    public void DeclineCall() => _output.WriteLine("[call] declined on the phone");

    /// <summary>
    /// The host's app was not started for the call alone: it stays open.
    /// </summary>
    public void TerminateApplication() => _output.WriteLine("[call] the pushed call is dropped");
}

/// <summary>
/// The phone's audio route, its lock screen and its phone line.
/// </summary>
public sealed class HostPhoneLine : ISpeakerphoneController, IScreenLockManagerService, ITelephonySystemInitializer
{
    private readonly TextWriter _output;

    public HostPhoneLine(TextWriter output)
    {
        _output = output;
    }

    public event EventHandler SpeakerphoneStateChanged;

    public bool IsSpeakerphoneOn { get; private set; }

    public void SetSpeakerphone(bool isSpeakerphoneOn)
    {
        if (IsSpeakerphoneOn == isSpeakerphoneOn)
        {
            return;
        }

        IsSpeakerphoneOn = isSpeakerphoneOn;
        _output.WriteLine($"[call] sound on the {(isSpeakerphoneOn ? "loudspeaker" : "earpiece")}");
        SpeakerphoneStateChanged?.Invoke(this, EventArgs.Empty);
    }

    public void DontAppearWhenLocked()
    {
    }

    public void AppearWhenLocked()
    {
    }

    public Task InitializeAsync() => Task.CompletedTask;
}
