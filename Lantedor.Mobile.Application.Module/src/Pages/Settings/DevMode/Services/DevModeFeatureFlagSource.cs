using System.Collections.Generic;
using System.Linq;

using Lantedor.Client;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.Services
{
    /// <summary>
    /// Lists every declared feature flag as a boolean setting holding its currently evaluated
    /// value.
    /// </summary>
    internal sealed class DevModeFeatureFlagSource : IDevModeSettingsSource
    {
        private readonly ILaunchDarklyRequestService _launchDarklyRequestService;
        private readonly IEnumerable<FeatureFlag> _allExistingFlags;

        public DevModeFeatureFlagSource(IStaticPropertiesValueProvider staticPropertiesValueProvider, ILaunchDarklyRequestService launchDarklyRequestService, IDeviceInfoService deviceInfoService)
        {
            _launchDarklyRequestService = launchDarklyRequestService;

            _allExistingFlags = staticPropertiesValueProvider.GetAll<FeatureFlag>(typeof(FeatureFlags));
            var isIOS = deviceInfoService.DeviceOS == DeviceOS.iOS;

            // FT: DE4099 NewClient shouldnt be displayed on iOS for App Store builds, but is required in Debug and Test Flight builds, so we filter out when in iOS devices
            if (isIOS)
            {
                // On iOS the UseNewClient flag is removed from the list, by comparing Ids.
                _allExistingFlags = _allExistingFlags.Where(featureFlag => featureFlag.Id != FeatureFlags.UseNewClient.Id);
            }
        }

        public IEnumerable<Setting> GetSettings()
        {
            // Deferred: flags are evaluated again on each enumeration, so values reflect the
            // service at that moment.
            return _allExistingFlags.Select(featureFlag => new Setting<bool>(featureFlag.Id, _launchDarklyRequestService.EvaluateBoolVariation(featureFlag.Id)));
        }
    }
}
