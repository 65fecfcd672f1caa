/*
 * Code-behind for a content page whose layout is declared in XAML.
 */
namespace Lantedor.Mobile.AlprImageManager.Pages.Views;

public partial class EditReadPage : ContentPage
{
    public EditReadPage()
    {
        // Loads the XAML-defined controls, which must exist before any code uses them.
        InitializeComponent();
    }
}
