using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AutoVu.Pages.Views
{
    /// <summary>
    /// Plate reads and hits report: the results of the current filter, newest first.
    /// </summary>
    public partial class PlateReportPage : ContentPage
    {
        public PlateReportPage()
        {
            InitializeComponent();
        }
    }
}
