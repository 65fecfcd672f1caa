/*
 * Code-behind for an entity tile, paired with AreaTileViewModel through the AttachedViewModel
 * attribute.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Tiles.ViewModels;

namespace Lantedor.Mobile.Windows.Controls.Tiles.Views;

[AttachedViewModel(typeof(AreaTileViewModel))]

public partial class AreaTile : Lantedor.Mobile.Windows.Controls.Tiles.EntityTile
{
	public AreaTile()
    {
        // Builds the tile from its XAML markup.
        InitializeComponent();
    }
}
