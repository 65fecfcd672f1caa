namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Builds tile view models with the tile view builders the modules registered.
/// </summary>
public interface ITilesService
{
    /// <summary>
    /// Builds the tile of one item; null when no builder makes one.
    /// </summary>
    Task<ITileViewModel> BuildTileAsync(object tileViewData, ITileBuildOptions buildOptions = null);

    /// <summary>
    /// Builds the tiles of several items, in their order, leaving out items no builder takes.
    /// </summary>
    Task<IEnumerable<ITileViewModel>> BuildTilesAsync(IEnumerable<object> tileViewsData, ITileBuildOptions buildOptions = null);
}
