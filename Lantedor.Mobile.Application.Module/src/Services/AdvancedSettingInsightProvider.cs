using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Advanced Settings insight provider
/// </summary>
internal class AdvancedSettingInsightProvider : IInsightProvider
{
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;

    /// <inheritdoc />
    public string Category => "Advanced Settings";

    /// <summary>
    /// Constructor
    /// </summary>
    public AdvancedSettingInsightProvider(IRoleAdvancedSettingsService roleAdvancedSettingsService)
    {
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
    }

    /// <inheritdoc/>
    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        Dictionary<string, string> retVal = new();

        // Each non-empty line of the settings string becomes one entry, keyed by the text before
        // the first colon.
        foreach (var kvp in _roleAdvancedSettingsService.GetAllAdvancedSettingsAsString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
        {
            var chunk = kvp.Replace("\r", "").Split(new[] { ':' }, 2);
            // The line is split at the first colon only, so a value may contain colons. A line
            // without a colon gets an empty value, and a repeated key keeps its last value.
            retVal[chunk[0]] = chunk.Length > 1 ? chunk[1].Trim() : string.Empty;
        }

        return Task.FromResult(retVal as IReadOnlyDictionary<string, string>);
    }
}
