namespace Lantedor.Mobile.MissionControl.Widgets;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

public partial class IncidentOverviewWidget : Widget
{
}
