/*
 * Code-behind for a MAUI content page that only loads its XAML layout.
 */
using Lantedor.Mobile.Application.Pages.Settings.ViewModels;

namespace Lantedor.Mobile.Application.Pages.Settings.Views
{
    public partial class AdvancedSettingsPage : Microsoft.Maui.Controls.ContentPage
    {
        public AdvancedSettingsPage()
        {
            // Builds the page's XAML-declared controls, so it must run before anything uses them.
            InitializeComponent();
        }
    }
}
