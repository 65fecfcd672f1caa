using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// Finds street addresses for the search of the map, through the geocoding service of the device's
/// platform.
/// </summary>
public interface IPlatformGeocoder
{
    Task<MapSearchResults> QueryAsync(IWorkspaceSecurityCenterClient scClient, IMapService mapService, string searchText, GeoCoordinate currentLocation, CancellationToken? token = null);
}
