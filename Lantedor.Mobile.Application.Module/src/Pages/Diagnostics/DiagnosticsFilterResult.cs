using Lantedor.Mobile.Application.Pages.ViewModels;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Diagnostics;

/// <summary>
/// Returned from filter selection: the chosen time filter plus the context to reload diagnostics
/// with.
/// </summary>
public sealed class DiagnosticsFilterResult : TimeFilterSelectionResult
{
    /// <summary>New context to apply to the diagnostics page to get new diagnostics.</summary>
    public DiagnosticFilterContext NewFilterContext;

    public DiagnosticsFilterResult(DiagnosticFilterContext newFilterContext,
        TimeFilter filterResult) : base(filterResult)
    {
        NewFilterContext = newFilterContext;
    }
}
