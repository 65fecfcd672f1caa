/*
 * Starts an incoming VoIP call that arrived by push. InitializeAsync stores the request, signs in
 * silently, and asks the platform handler to show the call. It then either publishes the payload
 * or terminates the app. Answer, decline and the answered state pass straight to the platform
 * handler, while GetCallDetails builds call details from the stored request.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Workspace.Events;
using Lantedor.Mobile.Application.Services;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

internal sealed class VoIPPushNotificationCallInitiator : IVoIPPushNotificationCallInitiator
{
    private readonly ISilentSignInService _silentSignInService;
    private readonly IVoIPPushNotificationHandler _osSpecificHandler;
    private readonly VoIPPushNotificationPayloadEvent _voIPPushNotificationPayloadEvent;
    private readonly ILogger _logger;

    private StartIncomingVoIPCallRequest? _startIncomingVoIPCallRequest;

    public VoIPPushNotificationCallInitiator(
        ISilentSignInService silentSignInService,
        IVoIPPushNotificationHandler osSpecificHandler,
        VoIPPushNotificationPayloadEvent voIPPushNotificationPayloadEvent,
        ILogger<VoIPPushNotificationCallInitiator> logger)
    {
        _silentSignInService = silentSignInService;
        _osSpecificHandler = osSpecificHandler;
        _voIPPushNotificationPayloadEvent = voIPPushNotificationPayloadEvent;
        _logger = logger;
    }

    public bool IsCallAnswered => _osSpecificHandler.IsCallAnswered;

    public WebRtcCallDetails GetCallDetails()
    {
        if (_startIncomingVoIPCallRequest is null)
        {
            return WebRtcCallDetails.CreateEmpty();
        }

        var callId = _startIncomingVoIPCallRequest.CallId;
        var callerName = _startIncomingVoIPCallRequest?.Caller?.Name ?? "Unknown";
        // A missing extension becomes "0", and a non-numeric one makes TryParse fail and leaves
        // callerNumber at 0; for example, "12a" gives 0.
        _ = int.TryParse(_startIncomingVoIPCallRequest?.Caller?.Extension ?? "0", out var callerNumber);

        return new WebRtcCallDetails(callId, callerName, callerNumber, true, CallMode.AudioVideo);
    }

    public void PerformAnswer() => _osSpecificHandler.AnswerCall();
    public void PerformDecline() => _osSpecificHandler.DeclineCall();

    public async Task InitializeAsync(StartIncomingVoIPCallRequest startIncomingVoIPCallRequest)
    {
        _osSpecificHandler.Initialize(startIncomingVoIPCallRequest.IsCallAnswered);

        // The request must be stored before RequestIncomingCallAsync, because GetCallDetails reads
        // this field; otherwise the platform would get empty details.
        _startIncomingVoIPCallRequest = startIncomingVoIPCallRequest;

        // If the app has connected before, this waits for the next Connected event. Otherwise it
        // returns at once while logon runs in the background.
        await _silentSignInService.SignInAsync();

        var osCallResult = await _osSpecificHandler.RequestIncomingCallAsync(
            startIncomingVoIPCallRequest.CallId,
            GetCallDetails(),
            startIncomingVoIPCallRequest.IsCallAnswered);

        // The payload is published only when the platform accepts the call. Any other response
        // code ends the application through the handler.
        if (osCallResult == IncomingCallResponseCode.Success)
        {
            var payload = new VoIPPushNotificationPayload() { IncomingCallPushRequest = _startIncomingVoIPCallRequest };
            _voIPPushNotificationPayloadEvent.Publish(payload);
        }
        else
        {
            CancelIncomingCallOperation();
        }
    }

    private void CancelIncomingCallOperation() => _osSpecificHandler.TerminateApplication();
}
