/*
 * Code-behind for a content page whose controls come entirely from its XAML.
 */
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public partial class VisitorHostsPage : ContentPage
{
    public VisitorHostsPage()
    {
        // Generated method that builds the page's declared controls; call it first.
        InitializeComponent();
    }
}
