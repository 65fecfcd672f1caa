/*
 * Envelope builder that wraps display-entity actions in DisplayVideoEnvelope instances and returns
 * an empty list for any other action type. It runs synchronously, returns an already completed
 * task and holds no state, and Dispose does nothing.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Container;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Envelopes;

namespace Lantedor.Mobile.Video.Components.Notifications;

class DisplayVideoEnvelopeBuilder : IActionEnvelopeBuilder
{
    public int Priority => 1;

    /// <summary>
    /// A new Guid is parsed from the same literal on every access, so the value stays stable across
    /// calls.
    /// </summary>
    public Guid UniqueId => new Guid("{4FA9A0DE-5488-46BE-95E1-FCF282BC106D}");

    public Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity sourceEntity, Notification notification, ActionBase action)
    {

        List<INotificationEnvelope> envelopes = new();

        if (action is DisplayEntityAction displayAction)
        {
            envelopes.Add(new DisplayVideoEnvelope(scClient, toastService, navigationService, sourceEntity, notification, displayAction));
        }

        return Task.FromResult(envelopes);
    }

    public void Dispose()
    {
    }
}
