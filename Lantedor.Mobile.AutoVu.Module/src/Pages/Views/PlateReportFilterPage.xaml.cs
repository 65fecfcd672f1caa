/*
 * Code-behind for a MAUI content page whose controls are declared in XAML.
 */
using Lantedor.Mobile.AutoVu.Pages.ViewModels;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AutoVu.Pages.Views
{
    public partial class PlateReportFilterPage : ContentPage
    {
        public PlateReportFilterPage()
        {
            // Builds the XAML-declared controls, so it must precede any use of them.
            InitializeComponent();
        }
    }
}
