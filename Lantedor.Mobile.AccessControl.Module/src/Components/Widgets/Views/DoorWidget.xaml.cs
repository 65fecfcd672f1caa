/*
 * Widget view whose only logic builds its XAML layout; the attribute names DoorWidgetViewModel as
 * its view model.
 */
using Lantedor.Mobile.AccessControl.Components.Widgets.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.AccessControl.Components.Widgets.Views;

[AttachedViewModel(typeof(DoorWidgetViewModel))]
public partial class DoorWidget : Widget
{
    public DoorWidget()
    {
        // Builds the controls declared in the paired XAML markup, which must happen before any are
        // used.
        InitializeComponent();
    }
}
