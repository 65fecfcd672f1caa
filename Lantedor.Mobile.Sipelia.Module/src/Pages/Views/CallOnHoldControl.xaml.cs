/*
 * A MAUI content view whose layout is loaded entirely from its XAML.
 */
namespace Lantedor.Mobile.Sipelia.Pages.Views
{
    using Microsoft.Maui.Controls;

    public partial class CallOnHoldControl : ContentView
    {
        public CallOnHoldControl()
        {
            InitializeComponent();
        }
    }
}
