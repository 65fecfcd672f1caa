/*
 * Runs the sign-out behind a popup page, driven by navigation parameters that carry the caller's
 * task completion source and a flag asking to clear the stored sign-in token first. When the
 * security center client reports a live session, push notifications are unregistered, the client
 * signs out as a manual sign-out, and the push handle token is refreshed, in that order. Failures
 * in these steps are logged, not rethrown, and the completion is set in the finally block, so a
 * failed sign-out still resolves the caller's await with true.
 */
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Services.Horizon;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Pages.Login.ViewModels
{
    public sealed partial class LoggingOffPopupPageViewModel : PageViewModelBase
    {
        #region Members

        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly IApplicationPersistentSettings _applicationPersistentSettings;
        private readonly ISignInHistoryService _signInHistoryService;
        private readonly ISignInInfoTokenService _signInInfoTokenService;
        private readonly IEnvironmentService _environmentService;
        private readonly INotificationService _notificationService;
        private readonly IHorizonWebBrowserCookieStorageService _horizonWebBrowserCookieStorageService;
        private readonly ILogger _logger;
        /// <summary>
        /// Owned by the caller, which awaits it; this view model only ever sets it to true, never
        /// false or an exception, so a true result does not prove the session ended.
        /// </summary>
        private TaskCompletionSource<bool>  _taskCompletion;
        #endregion

        #region Constructors

        /// <summary>
        /// Only stores its dependencies; it subscribes to no events, so unlike the other login
        /// popups it has nothing to detach on destroy.
        /// </summary>
        public LoggingOffPopupPageViewModel(INavigationService navigationService,
            IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            IApplicationPersistentSettings applicationPersistentSettings,
            ISignInHistoryService signInHistoryService,
            ISignInInfoTokenService signInInfoTokenService,
            IEnvironmentService environmentService,
            ICommandBuilder commandBuilder, 
            INotificationService notificationService, 
            IHorizonWebBrowserCookieStorageService horizonWebBrowserCookieStorageService,
            ILogger<LoggingOffPopupPageViewModel> logger) : base(navigationService, commandBuilder)
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _applicationPersistentSettings = applicationPersistentSettings;
            _signInHistoryService = signInHistoryService;
            _signInInfoTokenService = signInInfoTokenService;
            _environmentService = environmentService;
            _notificationService = notificationService;
            _horizonWebBrowserCookieStorageService = horizonWebBrowserCookieStorageService;
            _logger = logger;
        }

        #endregion

        #region Overrides
        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);
            try
            {
                if (parameters is LoggingOffPopupParameters pageParameters)
                {
                    _taskCompletion = pageParameters.TaskCompletion;

                    // The token is cleared before signing out, independent of whether the client
                    // is still logged on.
                    if (pageParameters.ClearToken)
                    {
                        await ClearTokenForCurrentSignedInUserAsync();
                    }

                    // With ClearToken but no live session, only the local token and cookies are
                    // removed and no server call is made.
                    if (_workspaceSecurityCenterClient.IsLoggedOn)
                    {
                        // Push unregistration goes first while the session is valid; its failure
                        // is only logged so sign-out continues.
                        await _notificationService.UnregisterFromPushNotificationsAsync()
                            .OnException(e => { _logger.LogError(e, "Unable to UnregisterFromPushNotificationsAsync"); });

                        // A throw here skips RefreshPushHandleTokenAsync and jumps to the catch;
                        // the refresh runs only after a sign-out that completed.
                        await _workspaceSecurityCenterClient.SignOutAsync(SignOutMethod.ManuallySignOut);
                        await _notificationService.RefreshPushHandleTokenAsync();
                    }
                }
            }
            catch (Exception e)
            {
                // The caller cannot see this failure: the method returns normally and the
                // completion still reports true.
                _logger.LogError(e, "An error has occurred while signing out");
            }
            finally
            {
                // Completes the caller even after an exception. It throws NullReferenceException
                // if the parameters were of another type, and SetResult throws if the task was
                // already completed.
                _taskCompletion.SetResult(true);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Removes the stored token of the system last signed into, so the next sign-in to it asks
        /// for the password again. With Horizon the sign-in cookies of the browser go too.
        /// </summary>
        private async Task ClearTokenForCurrentSignedInUserAsync()
        {
            // A null result skips token removal, but the Horizon cookie step below still runs.
            var signInInfo = _signInHistoryService.GetLastSignedInWith();
            if (signInInfo is not null)
            {
                await _signInInfoTokenService.RemoveTokenInfoAsync(signInInfo);
            }

            // Checked separately from the token lookup, so browser cookies are cleared in a
            // Horizon environment even when no sign-in record exists.
            if (_environmentService.IsHorizonEnvironmentActive())
            {
                _horizonWebBrowserCookieStorageService.ClearCookies();
            }
        }
        #endregion
    }
}
