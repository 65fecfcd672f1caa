namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

/// <summary>
/// Represents a widget that displays an overview of a visitor.
/// </summary>
[AttachedViewModel(typeof(VisitorOverviewWidgetViewModel))]
public partial class VisitorOverviewWidget : Widget
{
    /// <summary>
    /// Initializes a new instance of the <see cref="VisitorOverviewWidget"/> class.
    /// </summary>
    public VisitorOverviewWidget()
    {
        // Loads the XAML-defined layout and named elements; it must run before any code here
        // touches those elements.
        this.InitializeComponent();
    }
}
