/*
 * Builds the search page view model on recorder proxies whose answers are set per method name, so
 * each test fixes the device OS, the phone location and the searchers' replies. The Searcher
 * helper wraps a canned reply and records every context it is asked with. That lets the tests
 * check the mode, result limit, geo flag and location once InitializeAsync has run the first
 * search.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Maps.Pages;
using Lantedor.Mobile.Maps.Pages.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Maps;

/// <summary>
/// The map search page: every searcher is asked in the mode chosen (entities by name or
/// locations), their results are listed with their distance from the phone, one searcher's
/// failure shows its message without dropping the others, and geo search follows the map.
/// </summary>
public class MapSearchTests
{
    /// <summary>
    /// The phone's position, from which the distances in the first test are measured.
    /// </summary>
    private static readonly GeoCoordinate Phone = new(45.5, -73.5);

    private static (IMapSearcher Searcher, List<MapSearcherContext> Asked) Searcher(Func<MapSearchResults> answer)
    {
        var (searcher, calls) = Recorder.Create<IMapSearcher>();
        var asked = new List<MapSearcherContext>();
        // The context is recorded before the answer is computed, so even a searcher that throws
        // counts as asked.
        calls.Answers[nameof(IMapSearcher.SearchAsync)] = args => { asked.Add((MapSearcherContext)args[0]); return Task.FromResult(answer()); };
        return (searcher, asked);
    }

    /// <summary>
    /// Searchers are passed in the order given, which is the order their results are expected to
    /// appear in the list.
    /// </summary>
    private static async Task<SearchPageViewModel> OpenAsync(DeviceOS os, bool geolocalisedMap, params IMapSearcher[] searchers)
    {
        var (device, deviceCalls) = Recorder.Create<IDeviceInfoService>();
        // Property getters are answered under their accessor name.
        deviceCalls.Answers["get_DeviceOS"] = _ => os;
        var (location, locationCalls) = Recorder.Create<IDeviceLocation>();
        locationCalls.Answers[nameof(IDeviceLocation.GetGeoCoordinateAsync)] = _ => Task.FromResult(Phone);
        var (entities, entityCalls) = Recorder.Create<IEntityCacheTask>();
        entityCalls.Answers[nameof(IEntityCacheTask.GetEntitiesAsync)] = _ => Task.FromResult(new List<IEntity>());
        var (client, clientCalls) = Recorder.Create<IWorkspaceSecurityCenterClient>();
        // BuildEntityMonitor hands back the entity cache answering an empty list, so the page
        // starts with no entities.
        clientCalls.Answers[nameof(IWorkspaceSecurityCenterClient.BuildEntityMonitor)] = _ => entities;

        var page = new SearchPageViewModel(Recorder.Create<INavigationService>().Proxy, Recorder.Create<IMapService>().Proxy, location, device, client,
            Recorder.Create<IRoleAdvancedSettingsService>().Proxy, searchers, NullLogger<SearchPageViewModel>.Instance, new CommandBuilder(), new ThreadService());
        // Awaiting InitializeAsync lets the first search finish before the assertions run.
        await page.InitializeAsync(new SearchParameters { IsGeolocalised = geolocalisedMap });
        return page;
    }

    [Fact]
    public async Task All_searchers_results_are_listed_with_their_distance_and_a_failure_shows_its_message()
    {
        var nearby = new MapSearcherResult(Guid.NewGuid(), new GeoCoordinate(45.5, -73.6), "Lobby camera");
        var nowhere = new MapSearcherResult(Guid.NewGuid(), GeoCoordinate.Unknown, "Virtual door");
        var partial = new MapSearcherResult(Guid.NewGuid(), new GeoCoordinate(45.5, -73.5), "Main street");
        var (entities, entitiesAsked) = Searcher(() => new MapSearchResults([nearby, nowhere]));
        var (places, _) = Searcher(() => new MapSearchResults(false, [partial], "Geocoder down"));
        var (broken, _) = Searcher(() => throw new InvalidOperationException("broken searcher"));

        // The throwing searcher sits between the other two, which shows it drops no results on
        // either side.
        var page = await OpenAsync(DeviceOS.Android, true, entities, broken, places);

        Assert.Equal(["Lobby camera", "Virtual door", "Main street"], page.SearchResults.Select(result => result.Text));
        // Only the message carried by the partial reply is listed, not the exception's message.
        Assert.Equal(["Geocoder down"], page.Errors);
        // The 0.1 degree longitude gap at latitude 45.5 is about 111.3 km times cos 45.5°, or
        // roughly 78 km per degree. That gives about 7.8 km, inside 7700 to 7900 m.
        Assert.InRange(page.SearchResults[0].Distance.Value.ToMeters().Value, 7700, 7900);
        // A result with an unknown position gets no distance.
        Assert.Null(page.SearchResults[1].Distance);
        Assert.False(page.IsRefreshing);
        var asked = Assert.Single(entitiesAsked);
        // The first search is by name, capped at 50 results, and geo-referenced because the map is
        // geolocalised on Android.
        Assert.Equal((MapSearchType.Name, 50, true), (asked.Type, asked.MaxResults, asked.IsGeoReferenced));
        Assert.Equal(Phone, asked.CurrentLocation);

        // Choosing locations searches again in that mode, replacing the list.
        page.LocationSelected = true;
        // Setting LocationSelected alone starts a new search. The count stays 3 because the list
        // is replaced, not appended to.
        Assert.Equal(MapSearchType.Location, entitiesAsked.Last().Type);
        Assert.Equal(3, page.SearchResults.Count);
        Assert.False(page.EntitiesSelected);
    }

    [Theory]
    [InlineData(DeviceOS.Android, true, true)]
    [InlineData(DeviceOS.Android, false, false)]
    [InlineData(DeviceOS.iOS, true, false)]
    public async Task Geo_search_needs_a_geolocalised_map_and_on_iOS_the_servers_map_key(DeviceOS os, bool geolocalisedMap, bool enabled)
    {
        // The searcher returns no results, so only the context it receives matters.
        var (searcher, asked) = Searcher(() => new MapSearchResults([]));

        var page = await OpenAsync(os, geolocalisedMap, searcher);

        // No answers are set on the role settings recorder, and with that the test expects iOS to
        // keep geo search off even on a geolocalised map.
        Assert.Equal(enabled, page.GeoLocationEnabled);
        Assert.Equal(enabled, Assert.Single(asked).IsGeoReferenced);
    }
}
