/*
 * Handles push notifications of the SipeliaVoIP payload type by reading the incoming call from the
 * notification and handing it to the call service. It deserializes the JSON payload into a
 * CallPayload, converts the caller through the contact sanitizer, and starts incoming-call
 * processing without awaiting it. It never builds envelopes: every path returns the same empty
 * list, and errors during these steps are traced with the payload and swallowed.
 */
using System;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Workspace.Components.Envelopes;
using Lantedor.Mobile.Sipelia.Data.Notifications;
using Lantedor.Mobile.Interface.PushNotifications;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;

namespace Lantedor.Mobile.Sipelia.Notifications;

public class CallEnvelopeBuilder : ICustomEnvelopeBuilder
{
    /// <summary>
    /// This one list instance is returned on every call, so all callers receive the same object.
    /// </summary>
    private List<INotificationEnvelope> _emptyEnvelopes = new List<INotificationEnvelope>();
    private ISerializationService _serializationService;
    private ICallService _callService;
    private IContactSanitizer _contactSanitizer;

    public int Priority => 1;
    public Guid UniqueId => new Guid("{54E6A83C-5CA2-43AC-9AD1-B85DD6DD9FAC}");

    public CallEnvelopeBuilder(ISerializationService serializationService, IContactSanitizer contactSanitizer, ICallService callService)
    {
        _serializationService = serializationService;
        _callService = callService;
        _contactSanitizer = contactSanitizer;
    }

    public Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity sourceEntity, Notification notification, Guid payloadType, Lantedor.Mobile.Core.Services.Commands.ICommandBuilder commandBuilder = null)
    {
        try
        {
            if (payloadType != CustomNotificationTypes.SipeliaVoIP)
                return Task.FromResult(_emptyEnvelopes);


            var incoming = _serializationService.DeserializeObject<CallPayload>(notification.Payload, SerializationFormat.NativeJson);
            // The result of TryConvert isn't checked, so caller is passed on whether or not the
            // conversion succeeded.
            _contactSanitizer.TryConvert(incoming.Caller, out var caller);

            // The task is discarded, so failures inside it after its first await are not seen by
            // the catch below.
            _ = _callService.ProcessIncomingCallAsync(new IncomingCallRequest(incoming.BridgeId, caller, incoming?.Offer?.Sdp));
        }
        catch (Exception ex)
        {
            // The null-conditional keeps the trace call working when the notification itself is
            // null.
            Lantedor.Mobile.Core.ApplicationExtensions.Trace(Microsoft.Maui.Controls.Application.Current, $"An error occured during creation of incoming call envelopes: {notification?.Payload}", ex);
        }
        return Task.FromResult(_emptyEnvelopes);
    }

    public void Dispose()
    {
    }
}
