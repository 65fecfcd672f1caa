/*
 * Code-behind for a XAML page, whose constructor builds the page from its markup.
 */
using Lantedor.Mobile.AlprImageManager.Pages.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AlprImageManager.Pages.Views;

public partial class ReadHistoryPage
{
    public ReadHistoryPage()
    {
        // InitializeComponent is generated from the XAML and must run before any named element on
        // the page is accessed.
        this.InitializeComponent();
    }
}
