using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Envelopes;

/// <summary>
/// An envelope for an event Security Center raised (an alarm triggered...).
/// </summary>
public abstract class EventEnvelope : NotificationEnvelopeBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EventEnvelope"/> class.
    /// </summary>
    protected EventEnvelope(IWorkspaceSecurityCenterClient scClient,
                            IToastMessageService toastService,
                            INavigationService navigationService,
                            IEntity sourceEntity,
                            Notification notification,
                            EventBase theEvent)
        : base(scClient, toastService, navigationService, sourceEntity, notification)
    {
        Event = theEvent;
    }

    /// <summary>
    /// Gets the event.
    /// </summary>
    public EventBase Event { get; }
}
