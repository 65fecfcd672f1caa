using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Envelopes;

/// <summary>
/// Makes the envelopes of the custom payload types it knows; an empty list for the others.
/// </summary>
public interface ICustomEnvelopeBuilder : IComponent
{
    /// <summary>
    /// Creates the envelopes for a notification with a custom payload.
    /// </summary>
    Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity sourceEntity, Notification notification, Guid payloadType, ICommandBuilder commandBuilder = null);
}
