using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Envelopes;

/// <summary>
/// An envelope for an action Security Center sent to the user (a message, a display request...).
/// </summary>
public abstract class ActionEnvelope : NotificationEnvelopeBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ActionEnvelope"/> class.
    /// </summary>
    protected ActionEnvelope(IWorkspaceSecurityCenterClient scClient,
                             IToastMessageService toastService,
                             INavigationService navigationService,
                             IEntity sourceEntity,
                             Notification notification,
                             ActionBase action)
        : base(scClient, toastService, navigationService, sourceEntity, notification)
    {
        Action = action;
    }

    /// <summary>
    /// Gets the action.
    /// </summary>
    public ActionBase Action { get; }
}
