/*
 * Picks the MAUI DataTemplate used to display a given tile view model.
 */
using Lantedor.Workspace.Components.Tiles;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    public interface ITileTemplatesFactory
    {
        DataTemplate GetTemplate(ITileViewModel viewModel);
    }
}
