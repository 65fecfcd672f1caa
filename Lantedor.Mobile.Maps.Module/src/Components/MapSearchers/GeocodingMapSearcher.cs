/*
 * Handles street-address searches by passing them to the platform geocoder, which is resolved from
 * the container at search time. The base class's client and map service go along with the search
 * text and current location. Other search types, or no registered geocoder, return
 * MapSearchResults(false). EntitiesMapSearcher returns true with an empty list in those cases
 * instead.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps.Components.MapSearchers;

/// <summary>
/// Geocoding map searcher for streets.
/// </summary>
internal sealed class GeocodingMapSearcher : global::Lantedor.Workspace.Components.Maps.MapSearcher
{
    private static readonly Guid ComponentId = new Guid("{1938DF2F-1955-4657-B191-C95B6F16667B}");

    public override Guid UniqueId
    {
        get
        {
            return ComponentId;
        }
    }

    /// <summary>
    /// Keeps no state of its own and relies on the base class for the client and map service.
    /// </summary>
    public GeocodingMapSearcher(IWorkspaceSecurityCenterClient scClient, IMapService mapService)
        : base(scClient, mapService) { }

    public override async global::System.Threading.Tasks.Task<MapSearchResults> SearchAsync(MapSearcherContext context, CancellationToken token)
    {
        if (context.Type == MapSearchType.StreetAddress)
        {
            Application.Current.Trace("Debug", "Searching map for location containing '" + context.Text + "'", string.Empty, this, nameof(SearchAsync));

            // Resolved on each call, so a geocoder registered after construction is still used. A
            // null result falls through to the false result below.
            IPlatformGeocoder? geocoderService = InstanceResolver.Resolve<IPlatformGeocoder>();

            if (geocoderService is not null)
                return await geocoderService.QueryAsync(WorkspaceSecurityCenterClient, MapService, context.Text, context.CurrentLocation, token);
        }

        return new MapSearchResults(false);
    }
}
