/*
 * Decides once, at construction, whether this device may send H.264 baseline WebRtc video, and
 * caches the answer for SupportsH264BaselineProfile. The decision uses the device registration
 * info and an optional cloud whitelist config. Without the config, only an OS containing "ios"
 * qualifies. With the config, OS, manufacturer and model are checked in that order, and the first
 * case-insensitive substring match approves the device.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.Camera;

internal sealed class DeviceVideoCapabilityService : IDeviceVideoCapabilityService
{
    private const string WEBRTC_DEVICE_H264_WHITE_LIST_CONFIG = "WebrtcDeviceH264WhiteListConfig";
    private const string IOS = "ios";

    private readonly IMobileDeviceRegistrationService _mobileDeviceRegistrationService;
    private readonly ICloudConfigService _cloudConfigService;
    private readonly ILogger _logger;

    private bool _supportsH264BaselineProfile;

    public DeviceVideoCapabilityService(IMobileDeviceRegistrationService mobileDeviceRegistrationService,
                                        ICloudConfigService cloudConfigService,
                                        ILogger<DeviceVideoCapabilityService> logger)
    {
        _mobileDeviceRegistrationService = mobileDeviceRegistrationService;
        _cloudConfigService = cloudConfigService;
        _logger = logger;

        // Evaluated only here, so later changes to the cloud config or registration info are not
        // reflected.
        ReadConfiguration();
    }

    public bool SupportsH264BaselineProfile() => _supportsH264BaselineProfile;

    private void ReadConfiguration()
    {
        var registrationInfo = _mobileDeviceRegistrationService.RegistrationInfo;

        if(!_cloudConfigService.TryGetConfig(WEBRTC_DEVICE_H264_WHITE_LIST_CONFIG, out WebrtcDeviceH264WhiteListConfig? config))
        {
            _supportsH264BaselineProfile = DefaultHardCodedResult(registrationInfo);
            return;
        }
        // A missing OS becomes an empty string, which matches no non-empty entry. An empty
        // whitelist entry would match every device, since every string contains the empty string.
        // Example: OS "iOS 17" lowercases to "ios 17", which contains entry "iOS" lowercased.
        var callingDevice = registrationInfo?.OS?.ToLower() ?? string.Empty;
        if(config.WhiteListedOs.Any(whiteListedOs => callingDevice.Contains(whiteListedOs.ToLower())))
        {
            _supportsH264BaselineProfile = true;
            _logger.LogInformation("The operating system is whitelisted for outgoing webrtc video");
            return;
        }

        callingDevice = registrationInfo?.Manufacturer?.ToLower() ?? string.Empty;
        if(config.WhiteListedManufacturer.Any(whiteListedManufacturer => callingDevice.Contains(whiteListedManufacturer.ToLower())))
        {
            _supportsH264BaselineProfile = true;
            _logger.LogInformation("The manufacturer is whitelisted for outgoing webrtc video");
            return;
        }

        // The model is the last check, so this branch alone sets false when nothing matched.
        callingDevice = registrationInfo?.Model?.ToLower() ?? string.Empty;
        if(config.WhiteListedModels.Any(whiteListedModels => callingDevice.Contains(whiteListedModels.ToLower())))
        {
            _logger.LogInformation("The model is whitelisted for outgoing webrtc video");
            _supportsH264BaselineProfile = true;
        }
        else
        {
            _supportsH264BaselineProfile = false;
        }
    }

    private bool DefaultHardCodedResult(MobileRegistrationInfo? registrationInfo)
    {
        _logger.LogInformation("Unable to find h264 whitelist config, using defaults : only IOS");
        // A missing registration or OS yields false.
        return registrationInfo?.OS?.ToLower().Contains(IOS) ?? false;
    }
}
