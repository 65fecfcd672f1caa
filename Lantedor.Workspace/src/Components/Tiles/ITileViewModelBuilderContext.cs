using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// What the tile view model builders need to know about the tiles they build.
/// </summary>
public interface ITileViewModelBuilderContext
{
    /// <summary>
    /// Gets where the tiles are shown.
    /// </summary>
    TileViewModelContext TileViewModelContext { get; }

    /// <summary>
    /// Gets the order the entities of the tiles are shown in, or null for none.
    /// </summary>
    IComparer<IEntity> TileComparer { get; }

    /// <summary>
    /// Gets what runs when a tile is tapped.
    /// </summary>
    Func<object, Task> OnTappedCallback { get; }
}
