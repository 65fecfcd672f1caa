/*
 * Code-behind of the flyout header view; it only loads its XAML.
 */
namespace Lantedor.Mobile.Application.Pages.Flyout.Views;

public sealed partial class FlyoutHeader : ContentView
{
    public FlyoutHeader()
    {
        InitializeComponent();
    }
}
