/*
 * Leaves the whole template choice for favourite tiles to an injected factory, passing it each
 * item cast to a tile view model.
 */
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Workspace.Components.Tiles;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public sealed class FavoriteTileTemplateSelector : DataTemplateSelector
{
    private readonly ITileTemplatesFactory _tileTemplatesFactory;

    public FavoriteTileTemplateSelector(ITileTemplatesFactory tileTemplatesFactory) => _tileTemplatesFactory = tileTemplatesFactory;

    /// <summary>
    /// An item that is not an ITileViewModel reaches the factory as null.
    /// </summary>
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container) => _tileTemplatesFactory.GetTemplate(item as ITileViewModel);
}
