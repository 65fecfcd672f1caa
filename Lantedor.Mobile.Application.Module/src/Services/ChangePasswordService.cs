/*
 * Opens the change-password page on the main thread and waits for the page to hand back the new
 * password. A non-empty result returns (true, password). An empty result, null or any exception
 * gives (false, empty string), and exceptions are logged.
 */
using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Services
{
    internal sealed class ChangePasswordService : IChangePasswordService
    {
        private readonly ILogger<IChangePasswordService> _logger;
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;

        public ChangePasswordService(ILogger<IChangePasswordService> logger, INavigationService navigationService, IDeviceService deviceService)
        {
            _logger = logger;
            _navigationService = navigationService;
            _deviceService = deviceService;
        }

        public async Task<(bool Success, string Password)> TryChangePasswordAsync(string directory, string username, IPasswordConstraints passwordConstraints)
        {
            try
            {
                var pageParameters = new ChangePasswordParameters()
                {
                    Directory = directory,
                    Username = username,
                    PasswordConstraints = passwordConstraints
                };

                // Navigation must run on the main thread, so it is wrapped in
                // BeginInvokeOnMainThreadAsync, and the navigation result is awaited through it.
                var getNewPassword = await _deviceService
                    .BeginInvokeOnMainThreadAsync(() => _navigationService.NavigateAsyncWithResult<string>(Pages.Pages.ChangePassword.Id, pageParameters))
                    .OnException(exception =>
                    {
                        // The handler rethrows the exception; when it reaches this method, the
                        // catch below logs it and the method reports failure.
                        throw exception;
                    });
                
                string newPassword = getNewPassword.Result;

                // A cancelled page is expected to give a null or empty result, which falls through
                // to the failure tuple.
                if (!string.IsNullOrEmpty(newPassword))
                {
                    return (true, newPassword);
                }
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "An exception was thrown while trying change password");
            }

            return (false, string.Empty);
        }
    }
}
