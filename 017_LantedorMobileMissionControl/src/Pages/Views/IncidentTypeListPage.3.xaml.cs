using System.Reactive.Disposables;
using System.Reactive.Linq;
using Lantedor.Mobile.Data;
using Lantedor.Mobile.Interfaces.ViewModels;
using Lantedor.Mobile.Interfaces.Workers;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.ViewModels;
using Lantedor.Mobile.MissionControl.Workers;
using Lantedor.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class IncidentTypeListPage : ContentPage
{
}
