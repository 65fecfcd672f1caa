/*
 * Turns a mission-control incident push notification into an envelope the notification UI can
 * show. Its default action opens the incident page, and it offers a Show on map action plus a
 * Reply action when the base class allows replies. The builder creates an envelope only when the
 * payload type is the incident notification type and the logged-on identity holds one specific
 * privilege; in every other case it returns an empty list. Before creating the envelope, it
 * resolves the source entity from the payload. The envelope relies on the base class for
 * navigation, message display and CanBeRepliedTo, and on the injected command builder to wrap its
 * handlers as commands.
 */
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.MissionControl.Maps;
using Lantedor.Mobile.MissionControl.Pages;
using Lantedor.Mobile.Interface.PushNotifications;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.DependencyInjection;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Text.Json;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;
using Lantedor.Workspace.Components.Envelopes;

namespace Lantedor.Mobile.MissionControl.Components.Notifications;

public class IncidentTriggeredEnvelope : CustomEnvelope
{
    /// <inheritdoc />
    protected override string FailToNavigateErrorMessage => "Unable to display incident";

    /// <summary>
    /// Identifiers passed to NotificationAction to tell the two extra actions apart.
    /// </summary>
    private const string ShowOnMapAction = "ShowOnMap";
    private const string ReplyAction = "Reply";
    /// <summary>
    /// Shared by every instance; narrows the map to objects from the incident map object provider.
    /// </summary>
    private static readonly HashSet<Type> MapObjectProviders = new HashSet<Type>() { typeof(IncidentMapObjectProvider) };

    private readonly ICommandBuilder _commandBuilder;

    public IncidentTriggeredEnvelope(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity sourceEntity, Mobile.Client.Model.Notifications.Notification notification, ICommandBuilder commandBuilder)
        : base(scClient, toastService, navigationService, sourceEntity, notification)
    {
        Icon = Icons.Incidents;
        _commandBuilder = commandBuilder;
    }

    /// <summary>
    /// Declared async void so it fits the Action delegate handed to the command builder, which
    /// therefore does not await the navigation.
    /// </summary>
    private async void OnShowOnMapCommandExecute()
    {
        // Preview mode plus the provider filter make the map show only incident objects.
        var pageParameters = new Mobile.Interfaces.MapParameters { ForcePreviewMode = true, MapObjectProviderTypeFilter = MapObjectProviders };
        await NavigateTo(Mobile.Interfaces.Pages.Map.Id, pageParameters, true);
    }

    private async void OnReplyCommandExecute()
    {
        // Reply goes through the base class message display path.
        await OnDisplayMessageCommandExecute(true);
    }

    protected override async Task ExecuteDefaultAction()
    {
        // Opens the incident page with a fresh IncidentParameters that has no members set.
        var pageParameters = new IncidentParameters();
        await NavigateTo(Pages.Pages.Incident.Id, pageParameters, true);
    }

    protected override Task<List<INotificationAction>?> GetAdditionnalActionCommandsInternal()
    {
        List<INotificationAction> actions = new List<INotificationAction>();

        // Show on map is added every time; Reply is added only when CanBeRepliedTo is true, so the
        // list holds one or two actions.
        actions.Add(new NotificationAction(ShowOnMapAction, ResourcesProvider.GetString("STE_LABEL_SHOW_ON_MAP"), _commandBuilder.Build(new Action(OnShowOnMapCommandExecute))));	
        if (CanBeRepliedTo)
        {
            actions.Add(new NotificationAction(ReplyAction, ResourcesProvider.GetString("STR_REPLY_SOMETHING"), _commandBuilder.Build(new Action(OnReplyCommandExecute))));
        }

        // Wrapped in a completed task because nothing here is awaited; the list is never null even
        // though the signature allows it.
        return Task.FromResult<List<INotificationAction>?>(actions);
    }

    /// <summary>
    /// Yields null unless the payload parses as a Guid and the client is logged on; for example, a
    /// payload of "abc" gives null without any request.
    /// </summary>
    internal static async Task<IEntity?> GetSourceEntity(IWorkspaceSecurityCenterClient scClient, string payload)
    {
        if (Guid.TryParse(payload, out var userId) && scClient.IsLoggedOn)
        {
            return await scClient.GetEntityAsync<IEntity>(userId);
        }

        return null;
    }
}

class IncidentTriggeredEnvelopeBuilder : ICustomEnvelopeBuilder
{
    /// <summary>
    /// Fixed priority reported to whatever orders the envelope builders.
    /// </summary>
    public int Priority => 1;

    /// <summary>
    /// A new Guid object is built on each read, but its value is always the same.
    /// </summary>
    public Guid UniqueId => new Guid(@"{EEA061DF-8D60-4D7C-8EB5-87BC920CB2EE}");

    public async Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity? sourceEntity, Mobile.Client.Model.Notifications.Notification notification, Guid payloadType, ICommandBuilder? commandBuilder = null)
    {
        var envelopes = new List<INotificationEnvelope>();
        // Any other payload type skips to the return and yields an empty list.
        if (payloadType == CustomNotificationTypes.MissionControlIncident)
        {
            //This check does not test the incident types that the user can view so this check is not enough.
            //Although it should be ok since the api created the alert so it must have been sent to this user
            if (scClient.IdentityClaims.GrantedPrivileges.Contains(new Guid("{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}")))
            {
                // When GetSourceEntity yields null, the envelope is still created with that null
                // source.
                var extractedSource = await IncidentTriggeredEnvelope.GetSourceEntity(scClient, notification.Payload);
                envelopes.Add(new IncidentTriggeredEnvelope(scClient, toastService, navigationService, extractedSource!, notification, commandBuilder!));
            }
        }
        // Holds zero or one envelope.
        return envelopes;
    }

    /// <summary>
    /// Holds nothing to release.
    /// </summary>
    public void Dispose()
    {
    }
}
