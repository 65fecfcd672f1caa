/*
 * Passes a single diagnostic entry, given at construction, to the page that is opened with it.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Application.Pages.Diagnostics;

public sealed class DiagnosticParameters : NavigationParameters
{
    public DiagnosticData DiagnosticData { get; set; }

    public DiagnosticParameters(DiagnosticData data)
    {
        DiagnosticData = data;
    }
}
