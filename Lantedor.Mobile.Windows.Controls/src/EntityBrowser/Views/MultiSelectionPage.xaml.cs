/*
 * A MAUI content page whose constructor only builds the layout declared in its XAML.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.Views
{
    public partial class MultiSelectionPage : ContentPage
    {
        public MultiSelectionPage()
        {
            InitializeComponent();
        }
    }
}
