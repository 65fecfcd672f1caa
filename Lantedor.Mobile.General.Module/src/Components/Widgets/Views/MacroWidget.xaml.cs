/*
 * Code-behind for a widget view that the AttachedViewModel attribute ties to MacroWidgetViewModel.
 */
using Lantedor.Resources;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Client.Enums;

namespace Lantedor.Mobile.General.Components.Widgets.Views
{
    using ViewModels;

    [AttachedViewModel(typeof(MacroWidgetViewModel))]
    public partial class MacroWidget : Widget
    {
        public MacroWidget()
        {
            // Builds the visual tree that the paired XAML file declares.
            InitializeComponent();
        }
    }
}
