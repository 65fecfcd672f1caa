/*
 * Answers notifications whose payload type equals this builder's own UniqueId by asking the call
 * service to navigate to the active call. It builds no envelopes and returns a new empty list for
 * every notification, whether or not it matches.
 */
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Workspace.Components.Envelopes;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

namespace Lantedor.Mobile.Sipelia.Notifications;

internal sealed class NavigateToCallEnvelope : ICustomEnvelopeBuilder
{
    private readonly ICallService _callService;

    public int Priority => 1;

    public Guid UniqueId => new Guid("{bb21dcf4-b442-468b-b3d5-dad3875ebd20}");

    public NavigateToCallEnvelope(ICallService callService)
    {
        _callService = callService;
    }

    public async Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity sourceEntity, Notification notification, Guid payloadType, Lantedor.Mobile.Core.Services.Commands.ICommandBuilder commandBuilder)
    {
        var emptyNotificationEnvelopeList = new List<INotificationEnvelope>();

        // UniqueId also serves as the payload type this builder answers, so other notifications
        // return at once.
        if (payloadType != UniqueId)
            return emptyNotificationEnvelopeList;

        // Navigation is awaited, so its exceptions reach the caller of CreateEnvelopesAsync.
        await _callService.NavigateToActiveCallAsync();

        return emptyNotificationEnvelopeList;
    }

    public void Dispose()
    {
    }
}
