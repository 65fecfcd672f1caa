using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Platform;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Lantedor.Workspace.RestWrappers.ViewModels;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets
{
    [Lantedor.Mobile.Core.Mvvm.AttachedViewModel(typeof(IntrusionAreaWidgetViewModel))]
    public partial class IntrusionAreaWidget : Widget
    {
    }
}
