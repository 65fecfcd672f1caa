namespace Lantedor.Mobile.Application.PersistentSettings;

using Lantedor.Mobile.Core.Attributes;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Workspace;

/// <summary>
/// Settings related to the logon procedure.
/// </summary>
public sealed class OpenIdPersistentSettings : PersistentSettingsBase, IOpenIdPersistentSettings
{
    private const string CustomUrlSchemeKey = "{E833A5F4-15AF-449B-8C0B-43C7280808F9}";

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenIdPersistentSettings"/> class.
    /// </summary>
    /// <param name="persistentStorageService">The <see cref="IPersistentStorageService"/>.</param>
    public OpenIdPersistentSettings(IPersistentStorageService persistentStorageService)
        : base(persistentStorageService)
    {
    }

    /// <inheritdoc />
    public bool CustomUrlSchemeEnforced { get; set; }

    /// <inheritdoc />
    [EnforcedSetting(nameof(CustomUrlScheme))]
    public string? CustomUrlScheme
    {
        // Reads as an empty string, not null, when nothing is stored.
        get => ReadSetting<string?>(CustomUrlSchemeKey, string.Empty);
        set => WriteSetting(CustomUrlSchemeKey, value);
    }
}
