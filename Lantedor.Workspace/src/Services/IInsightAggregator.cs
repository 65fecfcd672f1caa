using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Gathers what the application knows of itself (device, settings, licence, diagnostics...) into
/// one document.
/// </summary>
public interface IInsightAggregator
{
    /// <summary>
    /// Gets or sets the screen the insights are gathered for.
    /// </summary>
    DiagnosticPageSource PageSource { get; set; }

    /// <summary>
    /// Writes the insights in <paramref name="format"/>.
    /// </summary>
    Task<string> GetAvailableInsightsAsync(DiagnosticFormat format);

    /// <summary>
    /// Adds the result of a network test to the export; no logs remove it.
    /// </summary>
    void AddNetworkTest(IList<string> networkTestLogs, string directory, int timeBetweenTests);

    /// <summary>
    /// Adds the filter the exported diagnostics were chosen with.
    /// </summary>
    void AddFilterContext(IDictionary<string, string> filterContext);

    /// <summary>
    /// Sets the diagnostics the export holds.
    /// </summary>
    void CreateDiagnosticExportModel(NavigationParameters parameters, IList<DiagnosticData> diagnostics);
}
