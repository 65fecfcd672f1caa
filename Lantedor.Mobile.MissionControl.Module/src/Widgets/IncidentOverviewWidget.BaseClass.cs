using Microsoft.Maui.Controls.Xaml;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Widgets.ViewModels;

namespace Lantedor.Mobile.MissionControl.Widgets
{
    public partial class IncidentOverviewWidget : Lantedor.Mobile.Windows.Controls.Widgets.Views.Widget
    {
    }
}
