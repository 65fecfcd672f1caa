/*
 * A MAUI content page whose constructor only builds the layout declared in its XAML.
 */
namespace Lantedor.Mobile.Sipelia.Pages.Views
{
    public partial class AddressBookPage : global::Microsoft.Maui.Controls.ContentPage
    {
        public AddressBookPage()
        {
            InitializeComponent();
        }
    }
}
