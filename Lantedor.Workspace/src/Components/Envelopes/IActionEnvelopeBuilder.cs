using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Envelopes;

/// <summary>
/// Makes the envelopes of the actions it knows; an empty list for the others.
/// </summary>
public interface IActionEnvelopeBuilder : IComponent
{
    /// <summary>
    /// Creates the envelopes for an action.
    /// </summary>
    Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity sourceEntity, Notification notification, ActionBase action);
}
