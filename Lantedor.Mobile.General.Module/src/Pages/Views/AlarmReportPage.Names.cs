using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.General.Pages.Views;

/// <summary>
/// The named elements the page builds in InitializeComponent.
/// </summary>
public partial class AlarmReportPage
{
    private AlarmReportPage ctl;
    private Drawer _drawer;
    private ExtendedGrid _alarmList;
}
