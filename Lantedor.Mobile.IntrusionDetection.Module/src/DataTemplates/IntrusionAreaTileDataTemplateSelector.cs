using Lantedor.Mobile.IntrusionDetection.Controls;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.IntrusionDetection.DataTemplates;

/// <summary>
/// Gives the template of the intrusion area tiles; other tiles are left to the other selectors.
/// </summary>
public sealed class IntrusionAreaTileDataTemplateSelector : ITileTemplateSelector
{
    private readonly IntrusionAreaTileTemplate _intrusionAreaTileTemplate;

    public IntrusionAreaTileDataTemplateSelector()
    {
        // The template is created once and reused for every intrusion area tile.
        _intrusionAreaTileTemplate = new IntrusionAreaTileTemplate();
    }

    /// <inheritdoc cref="ITileTemplateSelector.GetTemplate"/>
    public DataTemplate GetTemplate(ITileViewModel viewModel)
    {
        return viewModel switch
        {
            IntrusionAreaTileViewModel => _intrusionAreaTileTemplate["IntrusionAreaTileTemplate"] as DataTemplate,
            _ => null
        };
    }
}
