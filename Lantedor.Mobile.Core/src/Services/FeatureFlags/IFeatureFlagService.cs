using Lantedor.Client;

namespace Lantedor.Mobile.Core.Services.FeatureFlags
{
    /// <summary>
    /// Tells which features are switched on.
    /// </summary>
    public interface IFeatureFlagService
    {
        /// <summary>
        /// Whether <paramref name="featureFlag"/> is switched on.
        /// </summary>
        bool IsFlagEnabled(FeatureFlag featureFlag);
    }
}
