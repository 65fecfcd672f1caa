/*
 * Copies the recent diagnostics kept by the running MAUI application into a dictionary keyed by
 * local timestamp text. Each value is a short multi-line summary of the entry. When the current
 * application is not a diagnostic host, the result is empty.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Services;

internal class FilteredDiagnosticsInsightProvider : IInsightProvider
{
    public string Category => "Filtered Diagnostics";

    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        var diagnosticsList = new Dictionary<string, string>();

        int counter = 0;
        if (Microsoft.Maui.Controls.Application.Current is IDiagnosticHost host)
        {
            foreach (DiagnosticData data in host.DiagnosticTracer.LastDiagnostics)
            {
                // The key is the local time formatted with the current culture, so entries whose
                // timestamps format to the same text collide.
                string dataKey = data.Timestamp.ToLocalTime().ToString();
                string insight = ConvertDiagnosticToInsight(data);

                if (!diagnosticsList.ContainsKey(dataKey))
                {
                    diagnosticsList.Add(dataKey, insight.ToString());
                }
                else
                {
                    // Colliding entries get a numbered suffix, and the search restarts from 1 for
                    // each one. Three entries at the same time t become "t", "t(1)" and "t(2)".
                    // The third one tries "t(1)" first and moves on because that key is taken.
                    counter = 1;
                    while (diagnosticsList.ContainsKey(dataKey))
                    {
                        dataKey = data.Timestamp.ToLocalTime().ToString() + $"({counter})";
                        counter += 1;
                    }
                    diagnosticsList.Add(dataKey, insight.ToString());
                }
            }
        }

        return Task.FromResult<IReadOnlyDictionary<string, string>>(diagnosticsList);
    }

    /// <summary>
    /// The first line holds the tracer id and severity, followed by the message and the details on
    /// their own lines, each line ending with a line break.
    /// </summary>
    internal string ConvertDiagnosticToInsight(DiagnosticData diagnosticData)
    {
        var report = new StringBuilder();
        report.AppendLine($"{diagnosticData.TracerID} - {diagnosticData.LogSeverity}");
        report.AppendLine($"Message -> {diagnosticData.Message}");
        report.AppendLine($"Details -> {diagnosticData.Details}");

        return report.ToString();
    }
}
