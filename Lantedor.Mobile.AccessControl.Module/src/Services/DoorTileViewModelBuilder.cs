using Lantedor.Mobile.AccessControl.Controls;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.AccessControl.Services;

/// <summary>
/// Turns door entities into tile view models; any other data gives a null result.
/// </summary>
public sealed class DoorTileViewModelBuilder : TileViewModelBuilderBase
{
    /// <summary>
    /// Service for managing and constructing tile view models.
    /// </summary>
    private readonly ITilesService _tilesService;

    private readonly IDoorTileBuildOptionsFactory _doorTileBuildOptionsFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="DoorTileViewModelBuilder"/> class.
    /// </summary>
    /// <param name="tilesService">The service responsible for managing and building tile view models.</param>
    /// <param name="doorTileBuildOptionsFactory">The factory used to create tile build options for doors.</param>
    public DoorTileViewModelBuilder(ITilesService tilesService, IDoorTileBuildOptionsFactory doorTileBuildOptionsFactory)
    {
        _tilesService = tilesService;
        _doorTileBuildOptionsFactory = doorTileBuildOptionsFactory;
    }

    /// <inheritdoc/>
    public override Task<ITileViewModel> BuildFromAsync(object tileViewData, ITileViewModelBuilderContext tileViewModelBuilderContext = null)
    {
        // Data that is not an IDoorEntity completes with null, not an exception, and the caller
        // has to handle that null.
        if (tileViewData is IDoorEntity entry)
        {
            // The null-conditional call means a missing factory passes null options through to
            // BuildTileAsync. The context may be null because the parameter defaults to null.
            var doorTileBuildOptions = _doorTileBuildOptionsFactory?.CreateFrom(tileViewModelBuilderContext);
            return _tilesService.BuildTileAsync(tileViewData, doorTileBuildOptions);
        }

        return Task.FromResult<ITileViewModel>(null);
    }
}
