using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.General.Pages.ViewModels;
using Microsoft.Maui.Layouts;

namespace Lantedor.Mobile.General.Pages.Views;

/// <summary>
///   Alarm Report Page.
/// </summary>
public partial class AlarmReportPage
{
    /// <summary>
    ///   Alarm Report Page.
    /// </summary>
    public AlarmReportPage()
    {
        InitializeComponent();
        _drawer.MainContent = _alarmList;
    }

    /// <summary>
    /// Shares the page's binding context with the alarm list and shows the list only when an alarm is selected.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Assigned on every appearance so the list picks up the page's current binding context.
        _alarmList.BindingContext = BindingContext;

        if(BindingContext is AlarmReportPageViewModel alarmReportPageViewModel)
        { 
            // Only the first logical child of the drawer's main content is checked; if it is not a
            // Grid, visibility is left unchanged.
            if(_drawer.MainContent.LogicalChildren[0] is Grid grid)
            {
                // An empty SelectedAlarmId means no alarm is selected, so the grid is hidden.
                grid.IsVisible = alarmReportPageViewModel.SelectedAlarmId != Guid.Empty;
            }
        }
    }

    /// <summary>
    /// Clears the alarm list's binding context.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Set back to null so the list no longer holds the page's data while the page is hidden.
        _alarmList.BindingContext = null;
    }
}
