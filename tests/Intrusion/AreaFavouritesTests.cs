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

        // The tile starts listening in the background and sees no change made before it listens.
        await Task.Delay(1500);
        await new IntrusionAreaEntityWrapper((IIntrusionAreaEntity)area).DisarmZoneAsync();
        for (var i = 0; i < 100 && tile.ArmingStateId != ArmingStateId.Disarmed; i++) await Task.Delay(50);
        Assert.Equal(ArmingStateId.Disarmed, tile.ArmingStateId);
    }
}
