using System.Resources;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.Widgets;

public partial class IncidentOverviewWidget : Widget
{
}
