namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Where the tiles being built are shown.
/// </summary>
public enum TileViewModelContext
{
    /// <summary>
    /// Anywhere else.
    /// </summary>
    Default,

    /// <summary>
    /// The list of the user's favorites.
    /// </summary>
    FavoritesList,
}
