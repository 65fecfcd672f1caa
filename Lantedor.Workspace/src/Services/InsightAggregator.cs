using System.Text;
using System.Xml.Linq;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Gathers the insights of every <see cref="IInsightProvider"/> by category; an export also holds
/// its filter, the network test and the exported diagnostics.
/// </summary>
public sealed class InsightAggregator : IInsightAggregator
{
    /// <summary>
    /// Categories an export adds after the providers' own; a provider using the same name collides
    /// with them in JSON.
    /// </summary>
    private const string FilterCategory = "Filter";
    private const string NetworkTestCategory = "NetworkTest";

    private readonly IEnumerable<IInsightProvider> _insightProviders;
    private readonly ILogger<InsightAggregator> _logger;
    private IDictionary<string, string> _filterContext;
    private Dictionary<string, string> _networkTest;
    private IList<DiagnosticData> _diagnostics = [];

    public InsightAggregator(IEnumerable<IInsightProvider> insightProviders, ILogger<InsightAggregator> logger)
    {
        _insightProviders = insightProviders;
        _logger = logger;
    }

    /// <inheritdoc />
    public DiagnosticPageSource PageSource { get; set; }

    /// <inheritdoc />
    public async Task<string> GetAvailableInsightsAsync(DiagnosticFormat format)
    {
        var categories = new List<KeyValuePair<string, IReadOnlyDictionary<string, string>>>();
        foreach (var provider in _insightProviders)
        {
            try
            {
                // A provider that throws is logged and left out, and the others are still reported
                // in their order.
                categories.Add(new(provider.Category, await provider.GetInsightsAsync().ConfigureAwait(false)));
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Insights of {category} could not be read", provider.Category);
            }
        }

        var diagnostics = new List<DiagnosticData>();
        // The filter, network test and diagnostics appear only in exports; other pages show the
        // providers alone.
        if (PageSource == DiagnosticPageSource.Export)
        {
            if (_filterContext != null)
            {
                // The filter is copied when read, so the caller's later changes show up until this
                // point.
                categories.Add(new(FilterCategory, new Dictionary<string, string>(_filterContext)));
            }

            if (_networkTest != null)
            {
                categories.Add(new(NetworkTestCategory, _networkTest));
            }

            diagnostics.AddRange(_diagnostics);
        }

        // Any format other than Json or Xml gives text.
        return format switch
        {
            DiagnosticFormat.Json => ToJson(categories, diagnostics),
            DiagnosticFormat.Xml => ToXml(categories, diagnostics),
            _ => ToText(categories, diagnostics),
        };
    }

    /// <inheritdoc />
    public void AddNetworkTest(IList<string> networkTestLogs, string directory, int timeBetweenTests)
    {
        // Null or empty logs clear any earlier test.
        if (networkTestLogs == null || networkTestLogs.Count == 0)
        {
            _networkTest = null;
            return;
        }

        _networkTest = new Dictionary<string, string>
        {
            ["Directory"] = directory,
            ["TimeBetweenTests"] = timeBetweenTests.ToString(),
        };
        // Numbered from 1, so three logs give "Test 1" to "Test 3".
        for (var index = 0; index < networkTestLogs.Count; index++)
        {
            _networkTest[$"Test {index + 1}"] = networkTestLogs[index];
        }
    }

    /// <inheritdoc />
    public void AddFilterContext(IDictionary<string, string> filterContext)
    {
        // Kept by reference; null removes the filter from exports.
        _filterContext = filterContext;
    }

    /// <inheritdoc />
    public void CreateDiagnosticExportModel(NavigationParameters parameters, IList<DiagnosticData> diagnostics)
    {
        // Null is stored as an empty list so exports can always enumerate it.
        _diagnostics = diagnostics ?? [];
    }

    private static string ToText(IEnumerable<KeyValuePair<string, IReadOnlyDictionary<string, string>>> categories, IEnumerable<DiagnosticData> diagnostics)
    {
        var text = new StringBuilder();
        foreach (var (category, insights) in categories)
        {
            text.AppendLine($"[{category}]");
            foreach (var (key, value) in insights)
            {
                text.AppendLine($"{key}: {value}");
            }

            text.AppendLine();
        }

        foreach (var diagnostic in diagnostics)
        {
            text.AppendLine($"{diagnostic.Timestamp:O} {diagnostic.LogSeverity} {diagnostic.TracerID}: {diagnostic.Message} {diagnostic.Details}");
        }

        return text.ToString();
    }

    private static string ToJson(IEnumerable<KeyValuePair<string, IReadOnlyDictionary<string, string>>> categories, IEnumerable<DiagnosticData> diagnostics)
    {
        // Two categories of the same name make ToDictionary throw ArgumentException; the text and
        // XML forms keep both.
        var document = new
        {
            Insights = categories.ToDictionary(category => category.Key, category => category.Value),
            Diagnostics = diagnostics,
        };
        return JsonConvert.SerializeObject(document, Formatting.Indented);
    }

    private static string ToXml(IEnumerable<KeyValuePair<string, IReadOnlyDictionary<string, string>>> categories, IEnumerable<DiagnosticData> diagnostics)
    {
        var document = new XElement("Diagnostics",
            new XElement("Insights", categories.Select(category => new XElement("Category", new XAttribute("Name", category.Key),
                category.Value.Select(insight => new XElement("Insight", new XAttribute("Name", insight.Key), insight.Value ?? string.Empty))))),
            new XElement("Entries", diagnostics.Select(diagnostic => new XElement("Entry",
                new XAttribute("Timestamp", diagnostic.Timestamp.ToString("O")),
                new XAttribute("Severity", diagnostic.LogSeverity ?? string.Empty),
                new XAttribute("Tracer", diagnostic.TracerID ?? string.Empty),
                new XElement("Message", diagnostic.Message ?? string.Empty),
                new XElement("Details", diagnostic.Details ?? string.Empty)))));
        return document.ToString();
    }
}
