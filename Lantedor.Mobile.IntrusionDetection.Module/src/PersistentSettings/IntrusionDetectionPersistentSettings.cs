using Lantedor.Mobile.Core.Services;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mobile.IntrusionDetection.PersistentSettings;

/// <summary>
/// Represents storage of user intrusion detection settings.
/// </summary>
internal sealed class IntrusionDetectionPersistentSettings : PersistentSettingsBase, IIntrusionDetectionPersistentSettings
{
    #region Fields
    const string AreaArmingSettingsKey = "{D8762606-8473-44CC-89D4-FD451900E9F7}";

    #endregion Fields

    #region Properties

    /// <summary>
    /// Gets or sets area arming settings.
    /// Represents both toggle state of the bypass toggle and the arming delay to apply.
    /// </summary>
    public List<string> AreaArmingSettings
    {
        // When nothing is stored, the default "Master|{TimeSpan.MinValue}" splits into two
        // entries: a toggle name and a delay. A stored empty string gives an empty list.
        get => ReadSetting(AreaArmingSettingsKey, $"Master|{TimeSpan.MinValue}") is { } s && s.Any()
            ? s.Split('|').ToList() : new List<string>();
        // Entries are joined with '|', so an entry that itself contains '|' comes back split into
        // several entries on read. Null is written through as null.
        set => WriteSetting(AreaArmingSettingsKey, value != null ? string.Join("|", value) : null);
    }

    #endregion Properties

    #region Constructors

    public IntrusionDetectionPersistentSettings(IPersistentStorageService persistentStorageService) :
        base(persistentStorageService)
    {
    }

    #endregion Constructors
}
