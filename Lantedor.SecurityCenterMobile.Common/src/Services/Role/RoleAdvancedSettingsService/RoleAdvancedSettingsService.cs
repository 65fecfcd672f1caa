/*
 * Reads role advanced settings from the AdvancedSettings object of the workspace Security Center
 * client. Whenever that object is absent, it gives neutral answers: false, null, or a default out
 * value.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.SecurityCenterMobile.Common.Services.Role.RoleAdvancedSettingsService;

///<inheritdoc/>
internal sealed class RoleAdvancedSettingsService : IRoleAdvancedSettingsService
{
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

    /// <summary>
    /// Read again on every access, so each call sees whatever settings object the client holds at
    /// that moment.
    /// </summary>
    private AdvancedSettings? AdvancedSettings => _workspaceSecurityCenterClient?.AdvancedSettings;

    ///<inheritdoc />
    public RoleAdvancedSettingsService(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient)
    {
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
    }

    ///<inheritdoc/>
    public bool ContainsKeyWithValue<T>(string key, T value)
    {
        // Missing settings count as "key does not have this value".
        return AdvancedSettings?.ContainsKeyWithValue(key, value) ?? false;
    }

    ///<inheritdoc/>
    public string? GetAllAdvancedSettingsAsString()
    {
        return AdvancedSettings?.GetAllAdvancedSettingsAsString();
    }

    ///<inheritdoc/>
    public bool TryGetValue<T>(string key, out T value)
    {
        // With no settings loaded, the caller gets default(T) and false instead of an exception.
        if (AdvancedSettings is null)
        {
            value = default;
            return false;
        }
        return AdvancedSettings.TryGetValue(key, out value);
    }
}
