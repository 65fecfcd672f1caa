/*
 * MAUI content page whose constructor only builds the layout declared in its XAML.
 */
namespace Lantedor.Mobile.Correlation.Pages.Views;

public partial class CreateIncidentPage : global::Microsoft.Maui.Controls.ContentPage
{
    public CreateIncidentPage()
    {
        InitializeComponent();
    }
}
