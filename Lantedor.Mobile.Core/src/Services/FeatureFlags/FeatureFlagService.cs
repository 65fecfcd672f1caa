/*
 * Answers whether a feature flag is on, in three steps: a null flag is off, then in the Dev
 * environment a boolean override stored under the flag's Id wins, and otherwise the request
 * service evaluates the flag by its Id.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;

namespace Lantedor.Mobile.Core.Services.FeatureFlags
{
    /// <summary>
    /// <see cref="IFeatureFlagService"/> over the remote flags. In the development environment a
    /// flag overridden from the developer settings takes that value.
    /// </summary>
    public sealed class FeatureFlagService : IFeatureFlagService
    {
        private readonly ILaunchDarklyRequestService _launchDarklyRequestService;
        private readonly IValueProviderOverrider<IFeatureFlagService> _overrider;
        private readonly IEnvironmentService _environmentService;

        /// <summary>
        /// Initializes the service.
        /// </summary>
        public FeatureFlagService(ILaunchDarklyRequestService launchDarklyRequestService,
                                  IValueProviderOverrider<IFeatureFlagService> overrider,
                                  IEnvironmentService environmentService)
        {
            _launchDarklyRequestService = launchDarklyRequestService;
            _overrider = overrider;
            _environmentService = environmentService;
        }

        /// <inheritdoc />
        public bool IsFlagEnabled(FeatureFlag featureFlag)
        {
            // A null flag has no Id to look up, so it counts as off without asking any service.
            if (featureFlag is null)
            {
                return false;
            }

            // Outside Dev no override is read; an override that is missing or is not a bool falls
            // through to the remote value below.
            if (_overrider is not null && _environmentService.IsActive(CoreEnvironment.Dev)
                && _overrider.TryGetOverridenValue(typeof(bool), featureFlag.Id, out var overridden) && overridden is bool value)
            {
                return value;
            }

            return _launchDarklyRequestService.EvaluateBoolVariation(featureFlag.Id);
        }
    }
}
