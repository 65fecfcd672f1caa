/*
 * Turns an incoming notification into notification envelopes by handing it to builders registered
 * as workspace components. The public method decides which kind of builder applies: action, event
 * or custom payload type. One of three private helpers then asks every builder of that kind,
 * passing along the workspace client and the toast and navigation services held here. All three
 * helpers follow the same pattern. They gather each builder's output into one list, and when a
 * builder throws they log it and carry on instead of letting it stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Envelopes;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

internal class EnvelopeBuilderService : IEnvelopeBuilderService
{
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly IWorkspace _workspace;
    private readonly INavigationService _navigationService;
    private readonly IToastMessageService _toastService;
    private readonly ICommandBuilder _commandBuilder;
    private readonly ILogger _logger;

    public EnvelopeBuilderService(
        IWorkspaceSecurityCenterClient scClient,
        IWorkspace workspace,
        IToastMessageService toastService,
        INavigationService navigationService,
        ICommandBuilder commandBuilder,
        ILogger<EnvelopeBuilderService> logger)
    {
        _navigationService = navigationService;
        _toastService = toastService;
        _workspace = workspace;
        _workspaceSecurityCenterClient = scClient;
        _commandBuilder = commandBuilder;
        _logger = logger;
    }

    /// <summary>
    /// The notification is checked against three kinds in a fixed order: action, then event, then a
    /// payload type that parses as a Guid. Each match replaces the list built by an earlier one. A
    /// notification that is both an action and carries a Guid payload type therefore returns only
    /// the custom envelopes. When nothing matches, the result is null rather than an empty list.
    /// </summary>
    public async Task<IList<INotificationEnvelope>> CreateEnvelopesAsync(IEntity sourceEntity, Notification notification)
    {
        List<INotificationEnvelope>? envelopes = null;

        if (_workspaceSecurityCenterClient.TryGetActionFromNotification(notification, out var action))
        {
            envelopes = await CreateEnvelopesAsync(sourceEntity, notification, action);
        }

        if (_workspaceSecurityCenterClient.TryGetEventFromNotification(notification, out var eventBase))
        {
            envelopes = await CreateEnvelopesAsync(sourceEntity, notification, eventBase);
        }

        // Custom builders are only used when the payload type parses as a Guid; any other text, or
        // a null notification or payload type, skips them.
        if(notification?.PayloadType != null && Guid.TryParse(notification.PayloadType, out var payloadType))
        {
            envelopes = await CreateCustomEnvelopesAsync(sourceEntity, notification, payloadType);
        }

        return envelopes;
    }

    private async Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IEntity sourceEntity, Notification notification, Sdk.Rest.Client.Client.Event.EventBase eventBase)
    {
        var createdEnvelopes = new List<INotificationEnvelope>();
        // The builders are fetched from the workspace components on every call rather than stored
        // in this service.
        var builders = _workspace.Components.Get<IEventEnvelopeBuilder>();

        foreach (var eventEnvelopeBuilder in builders)
        {
            // A builder that throws is logged with its type and skipped, so only its own envelopes
            // are lost. The envelopes from the other builders are still returned, in the order the
            // builders were enumerated.
            try
            {
                List<INotificationEnvelope> envelopesFromBuilder = await eventEnvelopeBuilder.CreateEnvelopesAsync(_workspaceSecurityCenterClient, _toastService, _navigationService, sourceEntity, notification, eventBase);

                createdEnvelopes.AddRange(envelopesFromBuilder);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to create envelope for builder {eventEnveloperBuilderType}", eventEnvelopeBuilder.GetType());
            }
        }

        return createdEnvelopes;
    }

    private async Task<List<INotificationEnvelope>> CreateCustomEnvelopesAsync(IEntity sourceEntity, Notification notification, Guid payloadType)
    {
        var createdEnvelopes = new List<INotificationEnvelope>();
        var builders = _workspace.Components.Get<ICustomEnvelopeBuilder>();

        foreach (var customEnvelopeBuilder in builders)
        {
            try
            {
                // Unlike action and event builders, custom builders also receive the command
                // builder, and they get the parsed payload type instead of a decoded action or
                // event.
                List<INotificationEnvelope> envelopesFromBuilder = await customEnvelopeBuilder.CreateEnvelopesAsync(_workspaceSecurityCenterClient, _toastService, _navigationService, sourceEntity, notification, payloadType, _commandBuilder);

                createdEnvelopes.AddRange(envelopesFromBuilder);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to create envelope for builder {customEnvelopeBuilderType}", customEnvelopeBuilder.GetType());
            }
        }

        return createdEnvelopes;
    }

    private async Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IEntity sourceEntity, Notification notification, Sdk.Rest.Client.Client.Action.ActionBase actionReceived)
    {
        var createdEnvelopes = new List<INotificationEnvelope>();
        var builders = _workspace.Components.Get<IActionEnvelopeBuilder>();           

        foreach (var actionEnvelopeBuilder in builders)
        {
            try
            {
              List<INotificationEnvelope> envelopesFromBuilder = await actionEnvelopeBuilder.CreateEnvelopesAsync(_workspaceSecurityCenterClient, _toastService, _navigationService, sourceEntity, notification, actionReceived);
              
              createdEnvelopes.AddRange(envelopesFromBuilder);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to create envelope for builder {actionEnvelopeBuilderType}", actionEnvelopeBuilder.GetType());
            }
        }

        return createdEnvelopes;
    }
}
