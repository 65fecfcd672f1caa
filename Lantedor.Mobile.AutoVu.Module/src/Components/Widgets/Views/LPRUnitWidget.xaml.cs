/*
 * Code-behind for a XAML widget view; its constructor loads the paired markup into this partial
 * class.
 */
using Lantedor.Mobile.AutoVu.Components.Widgets.ViewModels;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.AutoVu.Components.Widgets.Views
{
    /// <summary>
    /// Widget for one LPR unit.
    /// </summary>
    [AttachedViewModel(typeof(LPRUnitWidgetViewModel))]
    public partial class LPRUnitWidget
    {
        public LPRUnitWidget()
        {
            // Creates the elements declared in the markup, so it must run before any of them is
            // used.
            InitializeComponent();
        }
    }
}
