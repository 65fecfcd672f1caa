using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Pages;
using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Core.Services;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <inheritdoc cref="IUnsupportedOSVersionService"/>
internal sealed class UnsupportedOSVersionService : IUnsupportedOSVersionService
{
    /// <summary>
    /// Number of days before OS End of Support Date to start warning the user that the version of the OS
    /// on the device won't be supported anymore.
    /// </summary>
    private const int NbrDaysWarning = 90;

    /// <summary>
    /// Unsupported OS cloud config key, used in the operation "get the dictionary of unsupported OS config.."
    /// </summary>
    private const string UnsupportedVersionCloudConfigKey = "EndOfSupportOSVersionConfig";

    /// <summary>
    /// Null when the cloud config is missing, empty, or has no entry for this OS name; otherwise
    /// sorted by ascending major version.
    /// </summary>
    private readonly List<OSConfigData>? _configsForDevice;
    private readonly ILogger _logger;
    private readonly INavigationService _navigationService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly ICloudConfigService _cloudConfigService;
    private readonly string _deviceOsName;
    /// <summary>
    /// Zero is treated as "version unknown" and disables every version lookup.
    /// </summary>
    private readonly int _deviceOsMajorVersion;
    private OSConfigData? _currentDeviceOSConfigData;
    private OSConfigData? _configVersionToUpgradeTo;

    /// <summary><c>True</c> when the device OS version has been set correctly, <c>False</c> otherwise</summary>
    private bool IsDeviceOsVersionValid => _deviceOsMajorVersion != 0;

    /// <summary>
    /// <inheritdoc cref="IUnsupportedOSVersionService.ShouldShowMessage"/>.
    /// </summary>
    public bool ShouldShowMessage => (_currentDeviceOSConfigData!.MajorVersion != 0 || _configVersionToUpgradeTo!.MajorVersion != 0)
                                     && IsDeviceOsVersionValid && IsPassedEndOfSupportDate(NbrDaysWarning);

    /// <inheritdoc cref="IUnsupportedOSVersionService.IsOSVersionUnsupported"/>
    public bool IsOSVersionUnsupported => IsPassedEndOfSupportDate();

    /// <summary>
    /// Unsupported OS version according to a cloud config.
    /// An unsupported OS version is evaluated only for a specific OS type (iOS, Android,...)
    /// </summary>
    /// <param name="logger">Unsupported OS version service logger</param>
    /// <param name="navigationService">Navigation service</param>
    /// <param name="applicationPersistentSettings">Mobile application persistent settings</param>
    /// <param name="cloudConfigService">Cloud config service</param>
    /// <param name="deviceInfoService">Device info service</param>
    public UnsupportedOSVersionService(
        ILogger<UnsupportedOSVersionService> logger,
        INavigationService navigationService,
        IApplicationPersistentSettings applicationPersistentSettings,
        ICloudConfigService cloudConfigService,
        IDeviceInfoService deviceInfoService)
    {
        _logger = logger;
        _navigationService = navigationService;
        _applicationPersistentSettings = applicationPersistentSettings;
        _cloudConfigService = cloudConfigService;
        _deviceOsName = deviceInfoService.DeviceOS.ToString();
        _deviceOsMajorVersion = deviceInfoService.OSVersion.Major;

        // Order matters: both lookups read the sorted list, and the popup evaluation reads the
        // current device config set just before.
        _configsForDevice = RetrieveSortedListOfConfigDatasForDevice();
        SetDeviceOSConfigData();
        SetDeviceOSConfigToUpgradeTo();
        EvaluateDisableUnsupportedVersionPopup();
    }

    /// <inheritdoc cref="IUnsupportedOSVersionService.ShowMessagePopupAsync"/>
    public async Task ShowMessagePopupAsync()
    {
        // Navigation failures are logged and swallowed so the caller never sees them.
        try
        {
            var navParameters = new UnsupportedVersionPopupParameters();
            await _navigationService.NavigateAsyncWithResult<bool>(Pages.Pages.UnsupportedVersionPopup.Id, navParameters);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Error while navigating");
        }
    }

    /// <inheritdoc cref="IUnsupportedOSVersionService.GetFullMessage"/>
    public string GetFullMessage()
    {
        // Returns an empty string whenever the warning conditions do not hold, so callers can show
        // the result directly.
        if (ShouldShowMessage is not true) return string.Empty;

        var messageBuilder = new System.Text.StringBuilder();
        try
        {
            var startDevice = $"{_deviceOsName} {_deviceOsMajorVersion}";
            var endDeviceSupportDate = _currentDeviceOSConfigData!.EndOfSupportDate
                .ToString("d", ResourcesProvider.CurrentCulture);
            var versionToUpgradeTo = $"{_deviceOsName} {_configVersionToUpgradeTo!.MajorVersion}";

            if (IsPassedEndOfSupportDate())
            {
                // The date sentence is only added when a config entry matched the device version;
                // with the default entry its date would be DateTime.MaxValue.
                if (_currentDeviceOSConfigData.MajorVersion > 0)
                    messageBuilder.Append(string.Format(ResourcesProvider.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_SINCE"), endDeviceSupportDate));

                messageBuilder.AppendLine(string.Format(ResourcesProvider.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_NO_LONGER_SUPPORTED"), startDevice));
                messageBuilder.AppendLine();
                // A version of zero means no newer supported version was found, so a generic
                // "later version" message is used instead of naming one.
                messageBuilder.AppendLine(
                    _configVersionToUpgradeTo.MajorVersion > 0 ? 
                        string.Format(ResourcesProvider.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_MUST_INSTALL_SPECIFIC_OS_VERSION"), versionToUpgradeTo) :
                        string.Format(ResourcesProvider.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_MUST_INSTALL_LATER_OS_VERSION"), _deviceOsName));
            }
            else
            {
                if (_currentDeviceOSConfigData.MajorVersion > 0)
                    messageBuilder.Append(string.Format(ResourcesProvider.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_AS_OF"), endDeviceSupportDate));

                messageBuilder.AppendLine(string.Format(ResourcesProvider.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_WILL_NO_LONGER_BE_SUPPORTED"), startDevice));
                messageBuilder.AppendLine();
                messageBuilder.AppendLine(
                    _configVersionToUpgradeTo.MajorVersion > 0 ? 
                        string.Format(ResourcesProvider.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_RECOMMEND_INSTALL_SPECIFIC_OS_VERSION"), versionToUpgradeTo) :
                        string.Format(ResourcesProvider.GetString("STE_MESSAGE_WARNING_UNSUPPORTED_RECOMMEND_INSTALL_LATEST_OS_VERSION"), _deviceOsName));
            }

            // On an exception the partly built text is returned below, and an error is also logged
            // if nothing was built.
            return messageBuilder.ToString();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Could not form End of Support lenghtly message");
        }

        string message = messageBuilder.ToString();
        if (string.IsNullOrEmpty(message))
        {
            _logger.LogError("An unsupported OS version message should exists but could not be formed");
        }

        return message;
    }

    /// <inheritdoc cref="IUnsupportedOSVersionService.GetSummaryMessage"/>
    public string GetSummaryMessage()
    {
        // Returned only when the resource lookup throws.
        const string summary = "";
        try
        {
            var key = IsPassedEndOfSupportDate() ? "STE_MESSAGE_WARNING_UNSUPPORTED_SUMMARY_PAST_DUE_DATE" : "STE_MESSAGE_WARNING_UNSUPPORTED_SUMMARY";
            return ResourcesProvider.GetString(key);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Could not form End of Support summary message");
        }
        return summary;
    }

    /// <summary>
    /// Determine if we passed the End Of Support date or not.
    /// </summary>
    /// <returns><see langword="true"/> If we are passed the End Of Support date.</returns>
    private bool IsPassedEndOfSupportDate(int nbrDaysWarning = 0)
    {
        // Any listed version at or above the device version with a date before now plus the
        // warning window counts. For example, a device on 14 with an entry {15, date in 60 days}
        // matches when the window is 90 days, but not when it is 0.
        return IsDeviceOsVersionValid && _configsForDevice is not null &&
               _configsForDevice.Exists(configData => configData.MajorVersion >= _deviceOsMajorVersion &&
                                                      configData.EndOfSupportDate < DateTime.Now + TimeSpan.FromDays(nbrDaysWarning));
    }

    /// <summary>
    /// Obtain the current OS Config data of the device that owns this app.
    /// </summary>
    private void SetDeviceOSConfigData()
    {
        // Falls back to the default entry (version 0, far-future date) when nothing matches.
        var osConfigData = DefaultConfigData;
        if (_configsForDevice is not null && IsDeviceOsVersionValid)
        {
            // Find the config data of the device OS version that has an End of Support date
            var deviceOSConfigData = _configsForDevice.Find(configData => configData.MajorVersion == _deviceOsMajorVersion &&
                                                                          configData.EndOfSupportDate != DateTime.MinValue);

            if (deviceOSConfigData is not null)
            {
                osConfigData = deviceOSConfigData;
            }
        }

        _currentDeviceOSConfigData = osConfigData;
    }

    private void SetDeviceOSConfigToUpgradeTo()
    {
        var osConfigData = DefaultConfigData;
        if (_configsForDevice is not null && IsDeviceOsVersionValid)
        {
            // Find the lowest OS version above the device OS version that is still supported
            var deviceOSConfigData = _configsForDevice.Find(configData => configData.MajorVersion > _deviceOsMajorVersion &&
                                                                configData.EndOfSupportDate >= System.DateTime.Now);

            if (deviceOSConfigData is not null)
            {
                osConfigData = deviceOSConfigData;
            }
        }

        _configVersionToUpgradeTo = osConfigData;
    }

    /// <summary>
    /// The ToString form of the matched config is stored; a different form clears an earlier
    /// dismissal so the user sees the popup again.
    /// </summary>
    private void EvaluateDisableUnsupportedVersionPopup()
    {
        // device has a valid OS
        if (_currentDeviceOSConfigData!.MajorVersion > 0)
        {
            // device OS config has changed, reset the popup deactivation
            if (_currentDeviceOSConfigData.ToString() != _applicationPersistentSettings.UnsupportedOsConfig)
            {
                _applicationPersistentSettings.UnsupportedOsConfig = _currentDeviceOSConfigData.ToString();
                _applicationPersistentSettings.DisableUnsupportedVersionPopup = false;
            }
        }
    }

    /// <summary>
    /// Retrieves the current mobile OS config list.
    /// </summary>
    private List<OSConfigData>? RetrieveSortedListOfConfigDatasForDevice()
    {
        // The dictionary is keyed by the DeviceOS name string, so the key must match that enum
        // value's ToString output exactly.
        if (_cloudConfigService.TryGetConfig(UnsupportedVersionCloudConfigKey, out Dictionary<string, List<OSConfigData>>? configDataDictionary) &&
            configDataDictionary.Count > 0)
        {
            // We successfully retrieved the dictionary, now sort the list for the specific device
            configDataDictionary!.TryGetValue(_deviceOsName, out var configDataForDevice);
            // Sorts the cached list in place; the lookups above rely on ascending order.
            configDataForDevice?.Sort(OSConfigDataMajorVersionComparer.Default);
            return configDataForDevice;
        }
        return null;
    }

    /// <summary>
    /// The default OS Config data used for the default behavior, which is not to warn the user that a version of the OS will never end.
    /// </summary>
    public static readonly OSConfigData DefaultConfigData = new OSConfigData(0, DateTime.MaxValue.ToShortDateString());
}
