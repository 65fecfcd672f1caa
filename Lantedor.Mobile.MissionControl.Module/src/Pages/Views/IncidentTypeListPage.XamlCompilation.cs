using System.Reactive.Disposables;
using System.Reactive.Linq;
using Lantedor.Mobile.MissionControl.Data;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class IncidentTypeListPage : ContentPage
{
}
