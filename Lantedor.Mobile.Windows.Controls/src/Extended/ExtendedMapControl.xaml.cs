/*
 * Subclasses the MAUI map and loads its paired XAML markup when constructed.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Extended;

public partial class ExtendedMapControl : Microsoft.Maui.Controls.Maps.Map
{
    public ExtendedMapControl()
    {
        InitializeComponent();
    }
}
