using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Envelopes;

/// <summary>
/// An envelope for a notification with a custom payload (a plug-in's own notification).
/// </summary>
public abstract class CustomEnvelope : NotificationEnvelopeBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomEnvelope"/> class.
    /// </summary>
    protected CustomEnvelope(IWorkspaceSecurityCenterClient scClient,
                             IToastMessageService toastService,
                             INavigationService navigationService,
                             IEntity sourceEntity,
                             Notification notification)
        : base(scClient, toastService, navigationService, sourceEntity, notification)
    {
    }
}
