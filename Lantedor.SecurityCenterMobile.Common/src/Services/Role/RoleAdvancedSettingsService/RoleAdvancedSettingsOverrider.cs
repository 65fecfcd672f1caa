/*
 * Wraps another IRoleAdvancedSettingsService. While the Dev environment is active, values held by
 * the value provider overrider take precedence over the wrapped service's settings. The
 * environment is checked once, in the constructor, so a later environment change does not affect
 * an existing instance. GetAllAdvancedSettingsAsString always passes through to the wrapped
 * service and ignores overrides.
 */
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.SecurityCenterMobile.Common.Services.Role.RoleAdvancedSettingsService;

/// <summary>
/// Advanced settings service overrider
/// </summary>
internal sealed class RoleAdvancedSettingsOverrider : IRoleAdvancedSettingsService
{
    private readonly IValueProviderOverrider _valueProviderOverrider;
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly bool _isDevEnvironment;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="roleAdvancedSettingsService">The origianl advanced settings service to override features with value overrider</param>
    /// <param name="valueProviderOverrider">The value provider overrider</param>
    /// <param name="environmentService">The environment service used to check if we are in Dev environment</param>
    public RoleAdvancedSettingsOverrider(IRoleAdvancedSettingsService roleAdvancedSettingsService, IValueProviderOverrider<IRoleAdvancedSettingsService> valueProviderOverrider, IEnvironmentService environmentService)
    {
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _valueProviderOverrider = valueProviderOverrider;

        // Captured once; outside Dev the overrider is never consulted.
        _isDevEnvironment = environmentService.IsActive(CoreEnvironment.Dev);
    }

    /// <inheritdoc />
    public bool ContainsKeyWithValue<T>(string key, T value)
    {
        // Overrides are looked up by the requested type and key, so the same key asked for as a
        // different T can miss the override.
        if (_isDevEnvironment && _valueProviderOverrider.TryGetOverridenValue(typeof(T), key, out var overridenValue))
        {
            // Compares the caller's value with the override using the caller's Equals. A null
            // value returns false even when the override is also null, and the wrapped service is
            // not consulted.
            return value?.Equals(overridenValue) ?? false;
        }
        // Used when not in Dev, or when no override exists for this type and key.
        return _roleAdvancedSettingsService.ContainsKeyWithValue(key, value);
    }

    /// <inheritdoc />
    public string GetAllAdvancedSettingsAsString()
    {
        return _roleAdvancedSettingsService.GetAllAdvancedSettingsAsString();
    }

    /// <inheritdoc />
    public bool TryGetValue<T>(string key, out T value)
    {
        if (_isDevEnvironment && _valueProviderOverrider.TryGetOverridenValue(typeof(T), key, out var overridenValue))
        {
            // The override found under typeof(T) is cast back to T and reported as found.
            value = (T)overridenValue;
            return true;
        }
        // Without an override, the result and the out value come from the wrapped service.
        return _roleAdvancedSettingsService.TryGetValue(key, out value);
    }
}
