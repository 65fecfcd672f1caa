namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// The view model of a tile.
/// </summary>
public interface ITileViewModel
{
    /// <summary>
    /// Gets or sets what runs when the tile is tapped; it receives the item the tile shows.
    /// </summary>
    Func<object, Task> OnTappedCallback { get; set; }

    /// <summary>
    /// Tells whether the tile shows the given data.
    /// </summary>
    bool IsTileViewData(object tileViewData);
}
