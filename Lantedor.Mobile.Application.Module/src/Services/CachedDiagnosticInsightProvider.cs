/*
 * Turns the diagnostics held in the application persistent settings into insight entries, one per
 * diagnostic, keyed by its timestamp in local time. Each value is a three-line text block built by
 * ConvertDiagnosticToInsight.
 */
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Services;
using System.Text;

namespace Lantedor.Mobile.Application.Services;

/// <inheritdoc/>
internal class CachedDiagnosticInsightProvider : IInsightProvider
{
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;

    /// <inheritdoc />
    public string Category => "Cached Diagnostics";

    /// <summary>
    /// Constructor
    /// </summary>
    public CachedDiagnosticInsightProvider(IApplicationPersistentSettings applicationPersistentSettings)
    {
        _applicationPersistentSettings = applicationPersistentSettings;
    }

    /// <inheritdoc/>
    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        Dictionary<string, string> retVal = new();

        foreach (var cachedDiag in _applicationPersistentSettings.CachedDiagnostics)
        {
            // The key uses the current culture's default date format, so diagnostics whose
            // timestamps format to the same text collide and go through the suffix logic below.
            var key = cachedDiag.Timestamp.ToLocalTime().ToString();
            var value = ConvertDiagnosticToInsight(cachedDiag);

            //make sure the key is not taken.
            if (!retVal.ContainsKey(key))
            {
                retVal.Add(key, value.ToString());
            }
            else
            {
                // Suffixes are tried from 1 upward until a free key is found. With three
                // diagnostics sharing text T, the first gets T and the second gets T(1). The third
                // tries T(1), then settles on T(2).
                int index = 1;
                while (retVal.ContainsKey(key))
                {
                    key = $"{cachedDiag.Timestamp.ToLocalTime().ToString()}({index})";
                    index++;
                }

                retVal.Add(key, value.ToString());
            }
        }

        return Task.FromResult(retVal as IReadOnlyDictionary<string, string>);
    }

    /// <summary>
    /// Converts a <seealso cref="DiagnosticData"/>to a <see cref="string"/>
    /// </summary>
    /// <param name="diagnosticData">Diagnostic Data being converted</param>
    internal string ConvertDiagnosticToInsight(DiagnosticData diagnosticData)
    {
        var retVal = new StringBuilder();
        // The result is a header line of tracer ID and severity, then a "Message ->" line and a
        // "Details ->" line, each ending with a line break.
        retVal.AppendLine($"{diagnosticData.TracerID} - {diagnosticData.LogSeverity}");
        retVal.AppendLine($"Message -> {diagnosticData.Message}");
        retVal.AppendLine($"Details -> {diagnosticData.Details}");
        return retVal.ToString();
    }
}
