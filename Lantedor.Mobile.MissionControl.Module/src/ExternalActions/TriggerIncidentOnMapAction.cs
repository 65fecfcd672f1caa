/*
 * Adds a map action that opens the incident trigger page for the area the user is viewing. Its
 * visibility follows the user's privilege claims and is refreshed on each ClaimsChanged event,
 * while IsEnable is read from the trigger service once, at construction. Executing passes the
 * centre of the view as the incident location and the view's size. It also passes a delegate the
 * trigger service can call to get the area id of the current map.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using CommunityToolkit.Diagnostics;
using MapContext = Lantedor.Workspace.ExternalActions.ExternalActionContexts.MapContext;

namespace Lantedor.Mobile.MissionControl.ExternalActions;

/// <summary>
/// Map action that triggers an incident located at the centre of the shown map area; the incident's
/// area is the map the user is looking at.
/// </summary>
[PrivilegeUsage("{D0959ABB-B035-426A-B474-EBBB6F8FE76D}")]
internal sealed class TriggerIncidentOnMapAction : ExternalModuleActionBase<MapContext>
{
    private readonly IIncidentTriggerService _incidentTriggerService;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IMapService _mapService;

    public TriggerIncidentOnMapAction(IIncidentTriggerService incidentTriggerService,
        IUserIdentityClaimsService userIdentityClaimsService,
        IMapService mapService,
        ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        _incidentTriggerService = incidentTriggerService;
        _userIdentityClaimsService = userIdentityClaimsService;
        _mapService = mapService;

        _userIdentityClaimsService.ClaimsChanged += UserIdentityClaimsServiceOnClaimsChanged;
        // Called once directly, so IsVisible matches the claims held now rather than only after
        // the next change.
        UserIdentityClaimsServiceOnClaimsChanged(this, EventArgs.Empty);

        IsEnable = _incidentTriggerService.CanTriggerIncident;

        DisplayText = "STE_LABEL_TRIGGER_INCIDENT";
        Icon = Icons.IncidentTrigger;
    }

    private void UserIdentityClaimsServiceOnClaimsChanged(object? sender, EventArgs e)
    {
        IsVisible = _userIdentityClaimsService.HasPrivilege("{D0959ABB-B035-426A-B474-EBBB6F8FE76D}");
    }

    protected override Task ExecuteAsync(MapContext context)
    {
        // Throws ArgumentNullException for a null context.
        Guard.IsNotNull(context);

        // Without a view area (map not drawn yet) the trigger page opens with no location.
        if (context.ViewArea is not { } viewArea)
        {
            return _incidentTriggerService.NavigateToTriggerIncidentAsync(null);
        }

        // GeoBoundsSize takes height before width. The area id is not read here: the delegate lets
        // the trigger service ask the map service for it, with its own cancellation token.
        return _incidentTriggerService.NavigateToTriggerIncidentAsync(new IncidentLocation(viewArea.Center.Latitude, viewArea.Center.Longitude),
                                                                      new GeoBoundsSize(viewArea.Height, viewArea.Width),
                                                                      cancellationToken => _mapService.GetAreaIdForCurrentMapAsync(cancellationToken));
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            // Unsubscribing matters because, while the handler stays attached, the claims service
            // keeps this action reachable and keeps updating it.
            _userIdentityClaimsService.ClaimsChanged -= UserIdentityClaimsServiceOnClaimsChanged;
        }

        base.Dispose(isDisposing);
    }
}
