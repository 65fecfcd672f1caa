namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Picks the data template of the tiles a module knows.
/// </summary>
public interface ITileTemplateSelector
{
    /// <summary>
    /// Gets the template for the view model, or null when the selector doesn't know it.
    /// </summary>
    DataTemplate GetTemplate(ITileViewModel viewModel);
}
