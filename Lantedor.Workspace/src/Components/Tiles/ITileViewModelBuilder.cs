namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Turns the data of one kind into a tile view model.
/// </summary>
public interface ITileViewModelBuilder
{
    /// <summary>
    /// Builds the tile view model, or null when the data isn't of the builder's kind.
    /// </summary>
    Task<ITileViewModel> BuildFromAsync(object tileViewData, ITileViewModelBuilderContext tileViewModelBuilderContext = null);
}
