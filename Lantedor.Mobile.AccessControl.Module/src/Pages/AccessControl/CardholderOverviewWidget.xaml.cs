/*
 * Widget view that only loads its XAML markup; the attribute names the view model type paired with
 * it.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

/// <summary>
/// Cardholder overview widget.
/// </summary>
[AttachedViewModel(typeof(CardholderOverviewWidgetViewModel))]
public partial class CardholderOverviewWidget : Widget
{
    public CardholderOverviewWidget()
    {
        // Builds the controls declared in XAML; named elements stay null until this runs.
        InitializeComponent();
    }
}
