/*
 * Data template for video media items, built from its markup by InitializeComponent.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public partial class NonPlayableVideoMediaItemTemplates : DataTemplate
{
    public NonPlayableVideoMediaItemTemplates()
    {
        InitializeComponent();
    }
}
