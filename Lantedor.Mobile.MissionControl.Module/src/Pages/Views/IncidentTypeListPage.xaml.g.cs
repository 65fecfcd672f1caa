using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Pages.Views
{
    public partial class IncidentTypeListPage : ContentPage
    {
        public IncidentTypeListPage()
        {
            this.InitializeComponent();
        }
    }
}
