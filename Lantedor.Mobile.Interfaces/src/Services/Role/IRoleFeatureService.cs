using Lantedor.Sdk.Rest.Client.Role.Config;

namespace Lantedor.Mobile.Interfaces.Services.Role;
public interface IRoleFeatureService
{
    /// <summary>
    /// Event raised when the role features has changed (eg, user change access via SC) 
    /// </summary>
    public event EventHandler? RoleFeaturesChanged;

    /// <summary>
    /// Synchronous check, while the Get methods fetch asynchronously.
    /// </summary>
    bool IsEnabled(Guid featureId);

    Task<IEnumerable<Feature>> GetAllFeaturesAsync();
    /// <summary>
    /// Returns null when no config of type T is found.
    /// </summary>
    Task<T?> GetFeatureConfigAsync<T>(Guid featureId) where T : class;
}
