/*
 * Tells whether the current user may trigger an incident and opens the incident trigger page with
 * the location data it needs. Both checks in CanTriggerIncident must pass: the Mission Control
 * feature enabled for the role and the privilege named in the attribute. The three public
 * navigation overloads each fill a different subset of trigger parameters and hand them to one
 * private method, which bundles them into IncidentTriggerParameters and navigates to the
 * IncidentTrigger page.
 */
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.MissionControl.Pages;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.MissionControl.Services;

[FeatureAvailability("{43de187a-5861-4eeb-b0f3-099192ba0e1b}")]
[PrivilegeUsage("{D0959ABB-B035-426A-B474-EBBB6F8FE76D}")]
public sealed class IncidentTriggerService : IIncidentTriggerService
{
    private readonly IRoleFeatureService _roleFeatureService;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly INavigationService _navigationService;
    private readonly IMapService _mapService;

    /// <summary>
    /// Uses the same privilege id as the PrivilegeUsage attribute on the class.
    /// </summary>
    public bool CanTriggerIncident => _roleFeatureService.IsEnabled(KnownFeatures.MissionControlId) && _userIdentityClaimsService.HasPrivilege("{D0959ABB-B035-426A-B474-EBBB6F8FE76D}");

    public IncidentTriggerService(IRoleFeatureService roleFeatureService, IUserIdentityClaimsService userIdentityClaimsService,
        INavigationService navigationService,
        IMapService mapService)
    {
        _roleFeatureService = roleFeatureService;
        _userIdentityClaimsService = userIdentityClaimsService;
        _navigationService = navigationService;
        _mapService = mapService;
    }

    public Task NavigateToTriggerIncidentAsync(IncidentLocation? incidentLocation,
        GeoBoundsSize geoBoundsSize,
        Func<CancellationToken, Task<Guid>>? incidentAreaResolver)
    {
        // Passes a null entity name; the caller supplies bounds and an optional area resolver.
        return NavigateToTriggerIncidentAsync(incidentLocation, geoBoundsSize, null, incidentAreaResolver);
    }

    public Task NavigateToTriggerIncidentAsync(IncidentLocation incidentLocation, string entityName)
    {
        // Entity-name path: no bounds and no area resolver are passed.
        return NavigateToTriggerIncidentAsync(incidentLocation, null, entityName, null);
    }

    public Task NavigateToTriggerIncidentAsync(IncidentLocation? incidentLocation = null)
    {
        Func<CancellationToken, Task<Guid>>? incidentAreaResolver = null;

        // A resolver is created only for a location that is geo-coordinated and has no entity id;
        // otherwise it stays null.
        if (incidentLocation is { IsGeoCoordinated: true, EntityId: null })
        {
            // Deferred: the map lookup runs only when the page's code invokes the resolver with
            // its own cancellation token, returning the Id of the last or default map.
            incidentAreaResolver = async ct => (await _mapService.GetLastOrDefaultMapAsync(ct)).Id;
        }

        return NavigateToTriggerIncidentAsync(incidentLocation, null, null, incidentAreaResolver);
    }

    private Task NavigateToTriggerIncidentAsync(IncidentLocation incidentLocation,
        GeoBoundsSize? geoBoundsSize,
        string? entityName,
        Func<CancellationToken, Task<Guid>>? incidentAreaResolver)
    {
        // Unused inputs reach the page as null, so the page can tell which overload was called.
        var parameters = new IncidentTriggerParameters {
            Location = incidentLocation,
            GeoBoundsSize = geoBoundsSize,
            EntityName = entityName,
            IncidentAreaResolver = incidentAreaResolver
        };
        
        return _navigationService.NavigateAsync(Pages.Pages.IncidentTrigger.Id, parameters);
    }
}
