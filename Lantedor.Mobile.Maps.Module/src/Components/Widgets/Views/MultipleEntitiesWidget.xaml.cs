/*
 * Code-behind for a widget view whose layout is defined in its XAML half; the attribute names its
 * view model type, and the constructor only loads the markup.
 */
using Lantedor.Mobile.Maps.Components.Widgets.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Controls;

namespace Lantedor.Mobile.Maps.Components.Widgets.Views
{
    [AttachedViewModel(typeof(MultipleEntitiesWidgetViewModel))]
    public partial class MultipleEntitiesWidget : Widget
    {
        public MultipleEntitiesWidget()
        {
            // The XAML-generated InitializeComponent must run before any named element from the
            // markup is used.
            InitializeComponent();
        }
    }
}
