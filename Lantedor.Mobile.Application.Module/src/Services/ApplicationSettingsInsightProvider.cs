/*
 * Flattens every located persistent settings store into one read-only dictionary of setting name
 * to text for the Application Settings insight category. Stores are read in the order the locator
 * returns them. Ignored names are dropped, and values become text through ToString.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Insight provider related to the <see cref="IPersistentSettings"/>
/// </summary>
internal class ApplicationSettingsInsightProvider : IInsightProvider
{
    private readonly IServiceLocator _serviceLocator;

    /// <inheritdoc />
    public string Category => "Application Settings";

    /// <summary>
    /// Settings ignored that do not need to go in the Insights Settings
    /// </summary>
    internal ISet<string> SettingsToIgnore = new HashSet<string>()
    {
        "CachedDiagnostics"
    };

    /// <summary>
    /// Constructor
    /// </summary>
    public ApplicationSettingsInsightProvider(IServiceLocator serviceLocator)
    {
        _serviceLocator = serviceLocator;
    }

    /// <inheritdoc/>
    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        Dictionary<string, string> retVal = new();

        var persistentSettings = _serviceLocator.LocateAll<IPersistentSettings>(LocateBehavior.AllAllowNull);
        foreach (var persistentSetting in persistentSettings)
        {
            foreach (var persistentSettingKvp in persistentSetting.GetAllSettings())
            {
                // The first store that gives a name a non-null value wins, and a later store with
                // the same name is skipped. A null value is not added, so the name stays open for
                // later stores.
                if (!SettingsToIgnore.Contains(persistentSettingKvp.Key) 
                    && !retVal.ContainsKey(persistentSettingKvp.Key))
                {
                    if (persistentSettingKvp.Value != null)
                    {
                        retVal.Add(persistentSettingKvp.Key, persistentSettingKvp.Value.ToString());
                    }
                }
            }
        }

        return Task.FromResult(retVal as IReadOnlyDictionary<string, string>);
    }
}
