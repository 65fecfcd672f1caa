/*
 * Widget view code-behind, tagged with AttachedViewModel for AlarmInstanceActionsWidgetViewModel,
 * whose only work is loading its XAML.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.General.Components.Widgets.Views;

[AttachedViewModel(typeof(AlarmInstanceActionsWidgetViewModel))]
public partial class AlarmInstanceActionsWidget : Widget
{
    public AlarmInstanceActionsWidget()
    {
        // Builds the elements declared in this class's XAML.
        InitializeComponent();
    }
}
