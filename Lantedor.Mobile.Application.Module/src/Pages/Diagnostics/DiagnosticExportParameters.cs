/*
 * Carries the diagnostics to export, along with the filter context and time filter that selected
 * them, to a page that completes with a string.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Application.Pages.ViewModels;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Diagnostics;

public sealed class DiagnosticExportParameters : TaskCompletionNavigationParameters<string>
{
    public IEnumerable<DiagnosticData> Diagnostics;
    public DiagnosticFilterContext FilterContext;
    public TimeFilter TimeFilter;
}
