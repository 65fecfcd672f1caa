using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Startup.Views;
public partial class HorizonStartupPage : ContentPage
{
    public HorizonStartupPage()
    {
        // Builds the controls declared in the markup; without it the page stays empty.
        this.InitializeComponent();
    }

    /// <summary>
    /// Builds one portal row; the page is the first place its resources are looked up.
    /// </summary>
    private object LoadEndpointTemplate() => new EndpointTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

    private sealed partial class EndpointTemplate
    {
        /// <summary>
        /// Elements whose resources are searched, in order, before the application's.
        /// </summary>
        internal object[] parentValues;
    }
}
