/*
 * Provides role features through the client's feature manager. Configuration comes from the
 * feature's SpecificConfig, or from its ServerSpecificConfig when the first yields nothing.
 * RoleFeaturesChanged is the client's LicenseModified event, forwarded. Deserialization failures
 * are logged and swallowed, so callers get null instead of an exception.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Microsoft.Extensions.Logging;

namespace Lantedor.SecurityCenterMobile.Common.Services.Role;

/// <summary>
/// This service provide the role features
/// </summary>
internal sealed class RoleFeatureService : IRoleFeatureService
{
    //Since these APIs replace existing ones that were tightly coupled with the rest of the services, 
    //they must remain available until the SC server stops supporting feature with non REST apis.
    private readonly IFeatureManager _internalFeatureManager; 

    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly ISerializationService _serializationService;
    private readonly ILogger _logger;

    /// <summary>
    /// Constructor
    /// </summary>
    public RoleFeatureService(
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, 
        ISerializationService serializationService, 
        ILogger<RoleFeatureService> logger
        )
    {
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        // Taken from the client once at construction; later calls keep using this instance.
        _internalFeatureManager = workspaceSecurityCenterClient.FeatureManager;
        _serializationService = serializationService;
        _logger = logger;
    }

    /// <inheritdoc/>
    public event EventHandler? RoleFeaturesChanged
    {
        add
        {
            // Subscribers are notified when the client raises LicenseModified.
            _workspaceSecurityCenterClient.LicenseModified += value;
        }
        remove
        {
            _workspaceSecurityCenterClient.LicenseModified -= value;
        }
    }
    
    /// <inheritdoc/>
    public async Task<IEnumerable<Feature>> GetAllFeaturesAsync()
    {
        // Passes the client's current Security Center version to the feature manager on each call.
        return await _internalFeatureManager.GetAvailableFeatures(_workspaceSecurityCenterClient.SecurityCenterVersion);
    }

    /// <inheritdoc/>
    public async Task<T?> GetFeatureConfigAsync<T>(Guid featureId) where T : class
    {
        Feature feature = await _internalFeatureManager.GetFeature(featureId);

        // SpecificConfig is tried first. If it is empty or fails to deserialize to T,
        // ServerSpecificConfig is tried next; if both yield nothing, the result is null.
        T? configToReturn = GetConfig<T>(feature.SpecificConfig);
        configToReturn ??= GetConfig<T>(feature.ServerSpecificConfig);

        return configToReturn;
    }

    /// <inheritdoc />
    public bool IsEnabled(Guid featureId)
    {
        return _internalFeatureManager.IsEnabled(featureId);
    }

    private T? GetConfig<T>(string serializedConfig) where T: class
    {
        // Empty or null text skips deserialization and yields null, which lets the fallback at the
        // caller run.
        if (!string.IsNullOrEmpty(serializedConfig))
        {
            try
            {
                return _serializationService.DeserializeObject<T>(serializedConfig, SerializationFormat.Json);
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so a bad SpecificConfig still lets
                // ServerSpecificConfig be tried.
                _logger.LogError(e, $"Deserialization failed for feature with Config type: {nameof(T)}");
            }
        }
        // For the class-constrained T this is null.
        return default(T);
    }
}
