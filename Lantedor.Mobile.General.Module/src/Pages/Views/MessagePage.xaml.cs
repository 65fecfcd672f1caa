/*
 * Code-behind for a MAUI page whose content is defined in XAML.
 */
namespace Lantedor.Mobile.General.Pages.Views
{
    public partial class MessagePage : Microsoft.Maui.Controls.ContentPage
    {
        public MessagePage()
        {
            // Builds the XAML-declared controls; without it the page stays blank.
            this.InitializeComponent();
        }
    }
}
