/*
 * Data template for image media items, built from its markup by InitializeComponent.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public partial class ImageMediaItemTemplate : DataTemplate
{
    public ImageMediaItemTemplate()
    {
        InitializeComponent();
    }
}
