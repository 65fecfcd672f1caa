using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Startup.Views;
public partial class HorizonStartupPage : ContentPage
{
    public HorizonStartupPage()
    {
        // Builds the controls declared in the markup; without it the page stays empty.
        this.InitializeComponent();
    }
}
