/*
 * Code-behind for a MAUI content page that builds its layout from XAML.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Pages.Views
{
    public partial class ValueSelectionPage : ContentPage
    {
        public ValueSelectionPage()
        {
            // Creates the controls declared in the paired XAML file; without this call the page
            // shows nothing.
            InitializeComponent();
        }
    }
}
