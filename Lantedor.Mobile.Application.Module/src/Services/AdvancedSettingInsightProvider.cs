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
            var chunk = kvp.Replace("\r", "").Split(':');
            // Only the first two colon-separated pieces are used, so a value containing a colon is
            // cut at it. A line without a colon, or a repeated key, makes Add or the indexer
            // throw.
            retVal.Add(chunk[0], chunk[1].Trim());
        }

        return Task.FromResult(retVal as IReadOnlyDictionary<string, string>);
    }
}
