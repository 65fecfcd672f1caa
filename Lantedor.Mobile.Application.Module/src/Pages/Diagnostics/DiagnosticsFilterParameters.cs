/*
 * Opens diagnostics time-filter selection with the previous filter context and time filter. It
 * gives the base the ranges last hour, last 24 hours and last 7 days, and expects a
 * DiagnosticsFilterResult back.
 */
using Lantedor.Mobile.Application.Pages.ViewModels;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Diagnostics;

public sealed class DiagnosticsFilterParameters :
    TimeFilterSelectionParameters<DiagnosticsFilterResult>
{
    public DiagnosticFilterContext PreviousFilterContext;

    public DiagnosticsFilterParameters(
        DiagnosticFilterContext previousFilterContext,
        TimeFilter initialValue) : base(initialValue,
        new TimeRange[] { TimeRange.LastHour, TimeRange.Last24Hours, TimeRange.Last7Days })
    {
        PreviousFilterContext = previousFilterContext;
    }
}
