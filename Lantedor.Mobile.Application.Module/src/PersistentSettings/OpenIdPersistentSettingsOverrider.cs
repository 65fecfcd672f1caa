/*
 * Wraps another IOpenIdPersistentSettings and forwards every member to it. The one exception is
 * reading CustomUrlScheme in the Dev environment, which may return a value from the
 * enforced-settings overrider instead of the stored one. Writes, the enforced flag, change events
 * and both all-settings dumps always go to the wrapped instance. Beyond the environment check made
 * at construction, this class holds no settings state of its own.
 */
namespace Lantedor.Mobile.Application.PersistentSettings;

using System.Collections.Generic;
using System.ComponentModel;
using Lantedor.Mobile.Core.Attributes;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Workspace;

/// <summary>
/// Overrides an <see cref="IOpenIdPersistentSettings"/>.
/// </summary>
public sealed class OpenIdPersistentSettingsOverrider : IOpenIdPersistentSettings
{
    private readonly IOpenIdPersistentSettings _openIdPersistentSettings;
    private readonly IValueProviderOverrider _enforcedSettingOverrider;

    /// <summary>
    /// Evaluated once in the constructor, so a later environment switch does not change whether
    /// this instance consults overrides.
    /// </summary>
    private readonly bool _isDevEnvironment;

    /// <inheritdoc />
    public bool CustomUrlSchemeEnforced
    {
        get => _openIdPersistentSettings.CustomUrlSchemeEnforced;
        set => _openIdPersistentSettings.CustomUrlSchemeEnforced = value;
    }

    /// <inheritdoc />
    [EnforcedSetting(nameof(CustomUrlScheme))]
    public string? CustomUrlScheme
    {
        get
        {
            var value = _openIdPersistentSettings.CustomUrlScheme;

            // Outside Dev the stored value is returned unchanged. In Dev the overrider is asked
            // for a string under the definition's name. If it has one, that value wins even when
            // the stored value differs; otherwise the stored value is used.
            return !_isDevEnvironment
                ? value
                : _enforcedSettingOverrider.TryGetOverridenValue(typeof(string), EnforcedSettingDefinitions.CustomUrlScheme.Name, out object? overridenValue)
                    ? (string?)overridenValue
                    : value;
        }
        // The setter always stores into the wrapped settings, so in Dev a value written here can
        // be hidden on read by an override.
        set => _openIdPersistentSettings.CustomUrlScheme = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenIdPersistentSettingsOverrider" /> class.
    /// </summary>
    /// <param name="openIdPersistentSettings">Original <see cref="IOpenIdPersistentSettings"/></param>
    /// <param name="enforcedSettingsOverrider">Overrider for enforced settings.</param>
    /// <param name="environmentService">The <see cref="IEnvironmentService"/>.</param>
    public OpenIdPersistentSettingsOverrider(
        IOpenIdPersistentSettings openIdPersistentSettings,
        IValueProviderOverrider<IEnforcedSettingsService> enforcedSettingsOverrider, IEnvironmentService environmentService)
    {
        _openIdPersistentSettings = openIdPersistentSettings;
        // The generic overrider is kept through its non-generic interface, which offers the
        // TryGetOverridenValue call the getter uses.
        _enforcedSettingOverrider = enforcedSettingsOverrider;

        _isDevEnvironment = environmentService.IsActive(CoreEnvironment.Dev);
    }

    #region IPersistentSettings

    /// <inheritdoc />
    public event PropertyChangedEventHandler? PropertyChanged
    {
        // Handlers are attached directly to the wrapped instance's event, so they receive exactly
        // what that instance raises.
        add => _openIdPersistentSettings.PropertyChanged += value;
        remove => _openIdPersistentSettings.PropertyChanged -= value;
    }

    /// <inheritdoc />
    public string GetAllSettingsToString() => _openIdPersistentSettings.GetAllSettingsToString();

    /// <inheritdoc />
    public Dictionary<string, object?> GetAllSettings() => _openIdPersistentSettings.GetAllSettings();
    #endregion
}
