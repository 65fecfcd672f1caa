/*
 * Defines a XAML-backed tile view extending EntityTile, linked to CameraTileViewModel through an
 * attribute.
 */
using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Windows.Controls.Tiles;

namespace Lantedor.Mobile.Video.Controls.Views;

[AttachedViewModel(typeof(CameraTileViewModel))]
public partial class CameraTile : EntityTile
{
    public CameraTile()
    {
        // Loads the companion XAML markup; named elements stay unset until this runs.
        InitializeComponent();
    }
}
