/*
 * A Widget view whose markup is loaded in the constructor, tagged with an attribute naming
 * AlarmWidgetViewModel.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.General.Components.Widgets.Views;

[AttachedViewModel(typeof(AlarmWidgetViewModel))]
public partial class AlarmWidget : Widget
{
    public AlarmWidget()
    {
        // Builds the controls declared in this partial class's markup.
        InitializeComponent();
    }
}
