/*
 * Code-behind for a MAUI content page whose constructor only loads its XAML layout.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Settings.Views
{
    public partial class SecuritySettingsPage : ContentPage
    {
        public SecuritySettingsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
