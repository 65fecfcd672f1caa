using Microsoft.Maui.Controls.Xaml;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Widgets.ViewModels;

namespace Lantedor.Mobile.MissionControl.Widgets
{
    [XamlFilePath("Widgets/IncidentOverviewWidget/IncidentOverviewWidget.xaml")]
    [AttachedViewModel(typeof(IncidentOverviewWidgetViewModel))]
    public partial class IncidentOverviewWidget : Lantedor.Mobile.Windows.Controls.Widgets.Views.Widget
    {
    }
}
