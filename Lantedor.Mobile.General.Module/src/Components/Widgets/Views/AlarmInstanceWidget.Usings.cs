using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.General.Components.Widgets.Views
{
    public partial class AlarmInstanceWidget : Widget
    {
    }
}
