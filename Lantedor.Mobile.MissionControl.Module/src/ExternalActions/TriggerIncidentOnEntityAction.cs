/*
 * Drawer action that opens the incident-trigger flow for the entity in the drawer context. Its
 * visibility follows a privilege check that reruns whenever the identity claims change. Its
 * enablement is read once from the trigger service at construction. The claims subscription made
 * in the constructor is removed only in Dispose, so the action keeps receiving claim updates until
 * it is disposed.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using System;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;

namespace Lantedor.Mobile.MissionControl.ExternalActions;

[PrivilegeUsage("{D0959ABB-B035-426A-B474-EBBB6F8FE76D}")]
internal sealed class TriggerIncidentOnEntityAction : ExternalModuleActionBase<DrawerContext>
{
    private readonly IIncidentTriggerService _incidentTriggerService;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;

    public TriggerIncidentOnEntityAction(IIncidentTriggerService incidentTriggerService, 
        IUserIdentityClaimsService userIdentityClaimsService, 
        ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        _incidentTriggerService = incidentTriggerService;
        _userIdentityClaimsService = userIdentityClaimsService;

        _userIdentityClaimsService.ClaimsChanged += UserIdentityClaimsServiceOnClaimsChanged;
        // Runs the handler once so IsVisible is set before any ClaimsChanged event arrives.
        UserIdentityClaimsServiceOnClaimsChanged(this, EventArgs.Empty);

        // This is a one-time read, so later changes to CanTriggerIncident do not update IsEnable.
        IsEnable = _incidentTriggerService.CanTriggerIncident;

        DisplayText = "STE_LABEL_TRIGGER_INCIDENT";
        Icon = Icons.IncidentTrigger;
    }

    private void UserIdentityClaimsServiceOnClaimsChanged(object? sender, EventArgs e)
    {
        // Uses the same privilege string that the class attribute declares.
        IsVisible = _userIdentityClaimsService.HasPrivilege("{D0959ABB-B035-426A-B474-EBBB6F8FE76D}");
    }

    protected override Task ExecuteAsync(DrawerContext context)
    {
        Guard.IsNotNull(context);

        return _incidentTriggerService.NavigateToTriggerIncidentAsync(new IncidentLocation(context.EntityId), 
                                                                      context.EntityName);
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            _userIdentityClaimsService.ClaimsChanged -= UserIdentityClaimsServiceOnClaimsChanged;
        }
        
        base.Dispose(isDisposing);
    }
}
