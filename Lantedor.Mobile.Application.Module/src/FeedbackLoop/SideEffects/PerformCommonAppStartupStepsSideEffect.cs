using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Diagnostics;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Workspace;
using System;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Pages.Calls;
using Lantedor.Mobile.Application.Pages.Startup;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

/// <summary>
/// A side effect for performing common application setup at startup or when navigating to the sign in page.
/// </summary>
internal sealed class PerformCommonAppStartupStepsSideEffect
{
    private readonly IEnvironmentService _environmentService;
    private readonly IDeviceInfoService _deviceInfoService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IPermissionsService _permissionsService;
    private readonly IApplicationBootstrapService _applicationBootstrapService;
    private readonly INavigationService _navigationService;
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly IShareLocationService _shareLocationService;
    private readonly IUnsupportedOSVersionService _unsupportedOSVersionService;

    /// <summary>
    /// Initializes a new instance of the <see cref="PerformCommonAppStartupStepsSideEffect"/> class.
    /// </summary>
    /// <param name="environmentService">The service for managing environments.</param>
    /// <param name="deviceInfoService">The service for providing device information.</param>
    /// <param name="applicationPersistentSettings">The service for providing applications settings.</param>
    /// <param name="permissionsService">The service for managing permissions.</param>
    /// <param name="shareLocationService">The service for sharing the location.</param>
    /// <param name="unsupportedOSVersionService">The service for warning about unsupported OS versions.</param>
    /// <param name="applicationBootstrapService">The service for bootstrapping the application.</param>
    /// <param name="navigationService">The service for managing navigation.</param>
    /// <param name="signInHistoryService">The service for the sign in history.</param>
    public PerformCommonAppStartupStepsSideEffect(
        IEnvironmentService environmentService,
        IDeviceInfoService deviceInfoService,
        IApplicationPersistentSettings applicationPersistentSettings,
        IPermissionsService permissionsService,
        IShareLocationService shareLocationService,
        IUnsupportedOSVersionService unsupportedOSVersionService,
        IApplicationBootstrapService applicationBootstrapService,
        INavigationService navigationService,
        ISignInHistoryService signInHistoryService)
    {
        _environmentService = environmentService;
        _deviceInfoService = deviceInfoService;
        _applicationPersistentSettings = applicationPersistentSettings;
        _permissionsService = permissionsService;
        _shareLocationService = shareLocationService;
        _unsupportedOSVersionService = unsupportedOSVersionService;
        _applicationBootstrapService = applicationBootstrapService;
        _navigationService = navigationService;
        _signInHistoryService = signInHistoryService;
    }

    /// <summary>
    /// Order matters: permission, location sharing and the OS warning come before any navigation or
    /// event is produced.
    /// </summary>
    public async Task<IEvent> ExecuteAsync(bool isStartup)
    {
        // Asks only once on mOS; the flag is set after the request so a dismissed prompt is not
        // repeated.
        if (_deviceInfoService.DeviceOS == DeviceOS.mOS
            && !_applicationPersistentSettings.PromptedToEnablePushNotifications)
        {
            await _permissionsService.GetPermission(Permission.PostNotification).RequestAsync();
            _applicationPersistentSettings.PromptedToEnablePushNotifications = true;
        }

        // Runs on startup and on every return to the sign-in page.
        await _shareLocationService.InitializeLocationSharingAsync();

        // Note: The technical message shows up only when the application is launched,
        // not when the user returns from the background.
        if (isStartup
            && !_applicationPersistentSettings.DisableUnsupportedVersionPopup
            && _unsupportedOSVersionService.ShouldShowMessage)
        {
            await _unsupportedOSVersionService.ShowMessagePopupAsync();
        }

        // An incoming-call launch goes straight to the call page and ends here with NoEvent,
        // skipping auto sign-in and environment choice.
        if (_applicationBootstrapService.AppLaunchMode == ApplicationLaunchMode.IncomingCall)
        {
            await IncomingCallPageNavigationHelper.NavigateToIncomingCallPageAsync(_navigationService, true);
            return new NoEvent();
        }

        // Auto sign-in is only tried at launch; returning to the sign-in page always re-determines
        // the environment.
        if (isStartup)
        {
            SignInInfo autoSignInSystem = _signInHistoryService.GetLastSignedInWith();
            if (autoSignInSystem is not null)
            {
                return new AutoSignInSystemFoundEvent(autoSignInSystem);
            }
        }

        // SSPFR72051: On mOS / horizon, when the app becomes foreground we need to re-determine the active environment because it might have changed
        // if the Horizon Portal switched URL
        EnvironmentType environment = EnvironmentType.ScMobile;
        // The Horizon test check comes first, so it wins if both environments report active;
        // ScMobile is the fallback.
        if (_environmentService.IsHorizonTestEnvironmentActive())
        {
            environment = EnvironmentType.HorizonTest;
        }
        else if (_environmentService.IsHorizonEnvironmentActive())
        {
            environment = EnvironmentType.Horizon;
        }
        return new EnvironmentDeterminedEvent(environment);
    }
}
