/*
 * Declares a widget control whose attribute names IntrusionAreaWidgetViewModel as its view model,
 * and whose constructor does nothing but call InitializeComponent.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets
{
    [AttachedViewModel(typeof(IntrusionAreaWidgetViewModel))]
    public partial class IntrusionAreaWidget : Widget
    {
        public IntrusionAreaWidget()
        {
            InitializeComponent();
        }
    }
}
