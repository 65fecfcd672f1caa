using Lantedor.Client.Enums;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Envelopes;

namespace Lantedor.Mobile.General.Components.Notifications;

/// <summary>
/// Envelope for SendMessageAction.
/// </summary>
public class SendMessageEnvelope : ActionEnvelope
{
    #region Methods

    /// <summary>
    /// Initializes a new instance of the <see cref="SendMessageEnvelope" /> class.
    /// </summary>
    /// <param name="scClient">The security center client.</param>
    /// <param name="toastService">The toast message service.</param>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="sourceEntity">the source of the message.</param>
    /// <param name="notification">The notification.</param>
    /// <param name="action">The send message action.</param>
    public SendMessageEnvelope(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity? sourceEntity, Notification? notification, SendMessageAction action)
        : base(scClient, toastService, navigationService, sourceEntity, notification, action)
    {
        // Set after the base constructor, so it replaces any icon the base class assigned.
        Icon = Icons.Message;
    }
    /// <inheritdoc />
    protected override string FailToNavigateErrorMessage => $"An error has occurred while displaying message from {SourceEntity?.Name} ({SourceEntity?.Id})";

    protected override async Task ExecuteDefaultAction()
    {
        // Passes false to the shared display command from the base class.
        await OnDisplayMessageCommandExecute(false);
    }

    #endregion
}


/// <summary>
/// SendMessageEnvelope build.
/// </summary>
internal class SendMessageEnvelopeBuilder : IActionEnvelopeBuilder
{
    // Priority
    public int Priority => 1;

    /// <summary>
    /// Same identifier as the alarm builder.
    /// </summary>
    public Guid UniqueId => new Guid("{F8F0FEEF-781B-4C2B-98D2-E4B2AFC4EC7D}");

    public Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity? sourceEntity, Notification? notification, ActionBase action)
    {
        var envelopes = new List<INotificationEnvelope>();

        // Actions of any other type give an empty list, never null.
        if (action is SendMessageAction customAction)
            envelopes.Add(new SendMessageEnvelope(scClient, toastService, navigationService, sourceEntity, notification, customAction));
        return Task.FromResult(envelopes);
    }

    /// <summary>
    /// Holds no resources, so there is nothing to release.
    /// </summary>
    public void Dispose()
    {
    }
}
