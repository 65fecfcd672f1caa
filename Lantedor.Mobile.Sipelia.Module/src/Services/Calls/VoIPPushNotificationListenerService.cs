/*
 * Turns VoIP push notifications into incoming calls. The constructor subscribes to the payload
 * event. Each payload becomes an incoming call request with a sanitized caller contact and is
 * passed to the call service. The boolean outcome is then published on the result event, keyed by
 * call id. Handling runs fire-and-forget so the event callback does not wait, and Dispose
 * unsubscribes from the payload event.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Notifications;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Workspace.Events;
using Microsoft.Extensions.Logging;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

internal sealed class VoIPPushNotificationListenerService : IVoIPPushNotificationListenerService, IDisposable
{
    private readonly IContactSanitizer                     _contactSanitizer;
    private readonly VoIPPushNotificationPayloadEvent      _voIPPushNotificationPayloadEvent;
    private readonly VoIPPushNotificationResultEvent       _voIPPushNotificationResultEvent;
    private readonly ICallService                          _callService;
    private readonly ILogger                               _logger;

    public VoIPPushNotificationListenerService(
        IContactSanitizer                     contactSanitizer,
        VoIPPushNotificationPayloadEvent      voIPPushNotificationPayloadEvent,
        VoIPPushNotificationResultEvent       voIPPushNotificationResultEvent,
        ICallService                          callService,
        ILogger<VoIPPushNotificationListenerService> logger)
    {
        _contactSanitizer                = contactSanitizer;

        _voIPPushNotificationPayloadEvent               = voIPPushNotificationPayloadEvent;
        // Subscribing here means the instance handles payloads from construction until Dispose is
        // called.
        _voIPPushNotificationPayloadEvent.Subscribe(OnVoIPPushNotificationReceived);

        _voIPPushNotificationResultEvent = voIPPushNotificationResultEvent;

        _callService                     = callService;
        _logger                          = logger;
    }

    public void Dispose()
    {
        _voIPPushNotificationPayloadEvent.Unsubscribe();
    }

    private void OnVoIPPushNotificationReceived(VoIPPushNotificationPayload payload)
    {
        // The event callback is synchronous, so the async work is started without awaiting, and
        // any exception the task faults with is logged.
        ProcessIncomingVoIPPushNotification(payload)
            .OnException(ex => _logger.LogError(ex, "An error occured while processing the push notification"))
            .FireAndForget();
    }

    private async Task ProcessIncomingVoIPPushNotification(VoIPPushNotificationPayload payload)
    {
        try
        {
            var voIPPayload = payload.IncomingCallPushRequest;

            var contact = GetConvertedOrDefaultContact(voIPPayload);
            var incomingCallRequest = new IncomingVoIPPushCallRequest(voIPPayload.CallId,
                                                                      voIPPayload.BridgeId,
                                                                      contact,
                                                                      voIPPayload.SdpOffer);

            bool result = await _callService.ProcessVoIPPushNotificationAsync(incomingCallRequest);
            // A result is published only when the call service returns; if it or the contact
            // conversion throws, nothing is published and the error is only logged below.
            _voIPPushNotificationResultEvent.Publish(new PushNotificationCallResult(voIPPayload.CallId, result), false);
        }
        catch (Exception ex)
        {
            // Catching here keeps a malformed payload from faulting the fire-and-forget task.
            _logger.LogError(ex, "Failed to parse incoming push notification.");
        }
    }

    private Contact GetConvertedOrDefaultContact(StartIncomingVoIPCallRequest voIPPayload)
    {
        // A caller that cannot be converted falls back to Contact.UnknownContact, so the call
        // still proceeds instead of being dropped.
        if (!_contactSanitizer.TryConvert(voIPPayload.Caller, out Contact? contact))
        {
            contact = Contact.UnknownContact;
        }

        return contact;
    }
}
