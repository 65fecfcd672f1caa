/*
 * Page whose constructor only builds the UI declared in its XAML markup.
 */
namespace Lantedor.Mobile.Correlation.Pages.Views;

public partial class DatumDetailsPage : ContentPage
{
    public DatumDetailsPage()
    {
        InitializeComponent();
    }
}
