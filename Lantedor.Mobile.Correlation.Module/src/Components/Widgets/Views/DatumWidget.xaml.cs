using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Correlation.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.Correlation.Components.Widgets.Views;

/// <summary>
/// Represents a widget capable of displaying a correlation entity to the user.
/// </summary>
[AttachedViewModel(typeof(DatumWidgetViewModel))]
public partial class DatumWidget : Widget
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of <see cref="DatumWidget"/>.
    /// </summary>
    public DatumWidget()
    {
        // Builds the XAML-declared header icon, description and details content; the bindings
        // resolve against a DatumWidgetViewModel, matching the attached view model and x:DataType.
        InitializeComponent();
    }

    #endregion
}
