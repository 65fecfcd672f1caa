/*
 * A widget view bound to IncidentWidgetViewModel through its attribute. Its constructor only loads
 * the layout defined in XAML.
 */
using Lantedor.Mobile.Correlation.Components.Widgets.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.Correlation.Components.Widgets.Views;

[AttachedViewModel(typeof(IncidentWidgetViewModel))]
public partial class IncidentWidget : Widget
{
    #region Methods 

    /// <inheritdoc />
    public IncidentWidget()
    {
        InitializeComponent();
    }

    #endregion
}
