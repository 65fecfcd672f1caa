/*
 * Code-behind page whose constructor only loads its XAML-declared layout.
 */
namespace Lantedor.Mobile.Application.Pages.Flyout.Views;

public sealed partial class FlyoutContent : ContentPage
{
    public FlyoutContent()
    {
        // Named elements from the markup stay unset until this runs.
        InitializeComponent();
    }
}
