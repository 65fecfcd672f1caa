/*
 * Widget view whose attribute names IntrusionAreaWidgetViewModel as its attached view model.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

[AttachedViewModel(typeof(IntrusionAreaWidgetViewModel))]
public partial class IntrusionAreaWidget : Widget
{
    public IntrusionAreaWidget()
    {
        // Loads the controls from the paired XAML markup; without this call the widget has no
        // content.
        InitializeComponent();
    }
}
