/*
 * Chooses the DataTemplate used to display a tile view model. It asks each aggregated selector in
 * turn and returns the first non-null template. If no selector supplies one, it falls back to a
 * built-in default template.
 */
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.DataTemplates;
using Lantedor.Workspace.Components.Tiles;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Services;

public sealed class TileTemplatesFactory : AggregatedService<ITileTemplateSelector>, ITileTemplatesFactory
{
    private readonly DefaultTileTemplate _defaultTemplate;

    public TileTemplatesFactory(AggregatedServiceAddedEvent aggregatedServiceAddedEvent, IServiceLocator serviceLocator) : base(aggregatedServiceAddedEvent, serviceLocator)
    {
        // Created once per factory and reused for every tile that no selector handles.
        _defaultTemplate = new DefaultTileTemplate();
    }

    public DataTemplate? GetTemplate(ITileViewModel viewModel)
    {
        foreach (var templateSelector in AggregatedServiceItems)
        {
            var template = templateSelector.GetTemplate(viewModel);
            if (template != null)
            {
                return template;
            }
        }

        // Looked up by resource key. The as cast yields null if that entry is not a DataTemplate.
        return _defaultTemplate["DefaultTileTemplate"] as DataTemplate;
    }
}
