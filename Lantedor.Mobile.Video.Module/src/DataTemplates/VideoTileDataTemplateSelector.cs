using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.Video.DataTemplates;

/// <summary>
/// Template selector that supports the mapping FROM ViewModel TO DataTemplate.
/// </summary>
public sealed class VideoTileDataTemplateSelector : ITileTemplateSelector
{
    private readonly VideoTileTemplate _videoTileTemplate;

    /// <summary>
    /// Initializes a new instance of <see cref="VideoTileDataTemplateSelector"/>.
    /// </summary>
    public VideoTileDataTemplateSelector()
    {
        // The template is created once and reused for every tile this selector serves.
        _videoTileTemplate = new VideoTileTemplate();
    }
    
    /// <inheritdoc cref="ITileTemplateSelector.GetTemplate"/>
    public DataTemplate? GetTemplate(ITileViewModel viewModel)
    {
        // Only camera tiles get a template. Other view models get null, so the caller must handle
        // tiles with no template.
        return viewModel switch
        {
            CameraTileViewModel => _videoTileTemplate["VideoTileTemplate"] as DataTemplate,
            _ => null
        };
    }
}
