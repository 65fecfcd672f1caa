/*
 * Code-behind for the area widget view: the attribute attaches AreaWidgetViewModel, and the
 * constructor loads the layout defined in XAML.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;

namespace Lantedor.Mobile.Maps.Components.Widgets.Views;

[AttachedViewModel(typeof(AreaWidgetViewModel))]
public partial class AreaWidget : Lantedor.Mobile.Windows.Controls.Widgets.Views.Widget
{
    public AreaWidget()
    {
        InitializeComponent();
    }
}
