namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Builds the tile view model for the data it supports.
/// </summary>
public interface ITileViewBuilder : IComponent
{
    /// <summary>
    /// Creates the tile view model for <paramref name="content"/>.
    /// </summary>
    Task<ITileViewModel> CreateViewModelAsync(object content, ITileBuildOptions buildOptions = null);

    /// <summary>
    /// Tells whether the builder makes tiles for <paramref name="content"/>.
    /// </summary>
    bool IsSupported(object content);
}
