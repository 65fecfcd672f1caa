using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets;
using Lantedor.Mobile.IntrusionDetection.Controls;
using Lantedor.Mobile.IntrusionDetection.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Tests.Server;
using Lantedor.Tests.Workspace;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Intrusion;

/// <summary>
/// The intrusion module loaded by the workspace on the stand-in's licence, and an area kept as a
/// favourite shown as a tile that follows its arming state.
/// </summary>
public sealed class AreaFavouritesTests(StandInServer server) : IClassFixture<StandInServer>
{
    private static readonly Guid Warehouse = new("1a000000-0000-4000-8000-000000000002");

    [Fact]
    public async Task A_favourite_area_is_shown_as_a_tile_that_follows_its_arming_state()
    {
        var (container, workspace, _) = await LicenceGateStandInTests.SignInAsync(server.Address);
        var components = workspace.Components.Select(component => component.GetType()).ToList();
        Assert.Contains(typeof(IntrusionAreaWidgetBuilder), components);
        Assert.Contains(typeof(InputWidgetBuilder), components);
        Assert.Contains(typeof(OutputWidgetBuilder), components);

        var client = container.Resolve<IWorkspaceSecurityCenterClient>();
        var favourites = new UserFavoritesService(client, NullLogger<UserFavoritesService>.Instance);
        Assert.Equal(FavoriteOperationResult.Success, await favourites.AddFavoriteAsync(Warehouse));
        var area = Assert.Single(await new IntrusionAreaFavoritesProvider(favourites, client, null).GetFavoritesAsync());
        Assert.Equal(Warehouse, area.Id);

        // A tile's entity item takes its icons and texts from the app's container.
        foreach (var service in new[] { typeof(IIconResolverService), typeof(IResourcesProviderService) })
        {
            if (!InstanceResolver.ContainerRegistry.IsRegistered(service)) InstanceResolver.ContainerRegistry.RegisterInstance(service, container.Resolve(service));
        }

        var tile = Assert.IsType<IntrusionAreaTileViewModel>(await new IntrusionAreaTileViewBuilder(container).CreateViewModelAsync(area));
        Assert.Equal(ArmingStateId.MasterArmed, tile.ArmingStateId);

        // The tile starts listening in the background and sees no change made before it listens,
        // so the area is disarmed again until the tile follows; each try waits out the client's
        // one-second quiet time for entity updates, which quicker tries would keep putting off.
        for (var i = 0; i < 10 && tile.ArmingStateId != ArmingStateId.Disarmed; i++)
        {
            await new IntrusionAreaEntityWrapper((IIntrusionAreaEntity)area).DisarmZoneAsync();
            await Task.Delay(1500);
        }

        Assert.Equal(ArmingStateId.Disarmed, tile.ArmingStateId);
    }
}

/// <summary>
/// Area favourites as a new user reaches them: with area favourites turned on in the developer
/// settings before signing in, the home favourites page shows the user's favourite area as a tile
/// with its arming state, and a tap opens it in the drawer.
/// </summary>
[Collection(Lantedor.Tests.Start.AppStartCollection.Name)]
public sealed class FavouritesPageTests(StandInServer server) : IClassFixture<StandInServer>
{
    [Fact]
    public async Task The_favourites_page_shows_a_favourite_area_as_a_tile_that_opens_its_drawer()
    {
        using var http = new HttpClient();
        http.DefaultRequestHeaders.Authorization = new("Basic", Convert.ToBase64String("admin:pass"u8.ToArray()));
        (await http.PostAsync($"{server.Address}/v2/Entities/e5e70000-0000-4000-8000-000000000001/Favorites",
            new StringContent("{\"Id\":\"1a000000-0000-4000-8000-000000000002\"}", System.Text.Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();

        var transcript = Lantedor.Tests.Controls.DrawerWidgetTests.RunApp([
            "menu", "tap Settings", "wait 5 Advanced", "tap Advanced", "wait 5 Dev mode", "tap Dev mode", "wait 5 IntrusionAreaFavorites",
            "tap 31", "back", "wait 2", "back", "wait 2", "back", "wait 2",
            .. Lantedor.Tests.Controls.DrawerWidgetTests.SignInAsAdministrator(server.Address),
            "wait 20 Warehouse zone", "show", "tap Warehouse zone", "wait 5 Trigger alarm", "show", "quit"]);

        var shown = transcript.Split("\n> ").Where(part => part.StartsWith("show", StringComparison.Ordinal)).ToList();
        Assert.Contains("(31 IntrusionAreaFavorites: on)", transcript);
        Assert.Equal(2, shown.Count);
        Assert.Contains("(FavoritesPage", shown[0]);
        Assert.Contains(") Warehouse zone | Master armed", shown[0]);
        Assert.Contains("Trigger alarm", shown[1]);
    }
}
