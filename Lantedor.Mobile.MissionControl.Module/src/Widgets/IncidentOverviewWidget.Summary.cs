using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.Widgets ;

/// <summary>
/// The view model is bound by the attribute, and the layout lives in the XAML file named by
/// XamlFilePath.
/// </summary>
public partial class IncidentOverviewWidget : Widget;
