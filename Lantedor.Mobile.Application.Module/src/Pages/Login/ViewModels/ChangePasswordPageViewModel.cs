/*
 * Drives a change-password page: the user enters the old password, a new one and its confirmation,
 * and the Send command stays disabled until ValidatePassword accepts them. Navigation parameters
 * set the user, the directory, whether the change is a manual request, any complexity constraints,
 * and the task that receives the result. On Send, a non-manual request goes through the
 * expired-password call, while a manual one loads the signed-in user's entity and updates its
 * password. An HTTP 200 completes the caller's task with the new password, and Cancel or the
 * Android back button completes it with an empty string. A toast appears whenever the client
 * reports unauthorized access, and that subscription is removed in Destroy.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI.Components.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Pages.Login.ViewModels
{
    [PrivilegeUsage("{4c1d911f-b123-44fb-8a37-487b8532fc14}")]
    public sealed class ChangePasswordPageViewModel : PageViewModelBase
    {
        #region Members

        private string _userName;
        private string _directory;
        private bool   _manualRequest;
        private IPasswordConstraints _passwordConstraints;

        private string _oldPassword = string.Empty;
        private string _newPassword = string.Empty;
        private string _confirmedNewPassword = string.Empty;
        /// <summary>
        /// Holds the message for the first failed rule; ValidatePassword resets it to this same
        /// single space before every check.
        /// </summary>
        private string _passwordComplexityHint = " ";
        /// <summary>
        /// Comes from OnNavigatedTo; while it is null, Send and Cancel complete nothing.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly IToastMessageService _toastMessageService;
        private readonly ILogger _logger;
        private IPasswordStrengthIndicator _passwordStrengthViewModel;
        #endregion

        #region Properties

        public IPasswordStrengthIndicator PasswordStrengthViewModel
        {
            get => _passwordStrengthViewModel;
            // Assigning an indicator reruns NewPasswordChanged, so a newly attached indicator
            // immediately shows the strength of the password already typed.
            set => SetProperty(ref _passwordStrengthViewModel, value, NewPasswordChanged);
        }

        public string OldPassword
        {
            get => _oldPassword;
            set => SetProperty(ref _oldPassword, value);
        }

        public string NewPassword
        {
            get => _newPassword;
            // Every change to the new password refreshes the strength indicator, if one is set.
            set => SetProperty(ref _newPassword, value, NewPasswordChanged);
        }

        public string ConfirmedNewPassword
        {
            get => _confirmedNewPassword;
            set => SetProperty(ref _confirmedNewPassword, value);
        }

        public string PasswordComplexityHint
        {
            get => _passwordComplexityHint;
            set => SetProperty(ref _passwordComplexityHint, value);
        }

        public IActionCommand SendCommand { get; }

        public IActionCommand CancelCommand { get; }

        #endregion

        #region Constructors
        public ChangePasswordPageViewModel(INavigationService navigationService,
                                           IWorkspaceSecurityCenterClient scClient, 
                                           IUserIdentityClaimsService userIdentityClaimsService, 
                                           IToastMessageService toastMessageService,
                                           ILogger<ChangePasswordPageViewModel> logger,
                                           ICommandBuilder commandBuilder) : base(navigationService, commandBuilder )
        {
            _workspaceSecurityCenterClient = scClient;
            _userIdentityClaimsService = userIdentityClaimsService;
            _toastMessageService = toastMessageService;
            _logger = logger;
            // Paired with the removal in Destroy(true); the handler only shows a toast and does
            // not complete the task.
            _workspaceSecurityCenterClient.UnauthorizedAccess += ScClientOnUnauthorizedAccess;
            CancelCommand = commandBuilder.Build(OnCommandCancelExecute);
            // Any change to the three observed passwords re-evaluates can-execute, which runs
            // ValidatePassword and so also updates PasswordComplexityHint as the user types.
            SendCommand   = commandBuilder
                           .ThatObservesProperty(() => NewPassword)
                           .ThatObservesProperty(() => ConfirmedNewPassword)
                           .ThatObservesProperty(() => OldPassword)
                           .Build(OnCommandSendExecute, OnCommandSendCanExecute);
        }

        #endregion

        #region Methods

        private void ScClientOnUnauthorizedAccess(object sender, EventArgs e)
        {
            _toastMessageService.DisplayLongToast(ResourcesProvider.GetString("STR_INVALID_CREDENTIALS"));
        }

        private void NewPasswordChanged()
        {
            PasswordStrengthViewModel?.DisplayPasswordStrength(NewPassword);
        }

        /// <summary>
        /// Checks rules in a fixed order and stops at the first failure, setting its hint: empty
        /// (no hint), same as old, length, lowercase, uppercase, digits, special characters, then
        /// confirmation. Example with MinCharacters 8, MinLower 1 and MinUpper 1: "abcdefg1" has
        /// length 8 and 7 lowercase letters but 0 uppercase, so it fails with the uppercase hint.
        /// </summary>
        private bool ValidatePassword()
        {
            PasswordComplexityHint = " ";

            if (string.IsNullOrEmpty(NewPassword))
            {
                return false;
            }

            if (NewPassword == OldPassword)
            {
                PasswordComplexityHint = ResourcesProvider.GetString("STR_PASSWORD_DIFFER");
                return false;
            }

            // Without constraints, only emptiness, difference from the old password and the
            // confirmation are checked.
            if (_passwordConstraints is { } passwordConstraints)
            {
                if (NewPassword.Length < passwordConstraints.MinCharacters)
                {
                    PasswordComplexityHint = string.Format(ResourcesProvider.GetString("STR_PASSWORD_LENGTH_CONSTRAINT"), passwordConstraints.MinCharacters);
                    return false;
                }

                var upperCount = 0;
                var lowerCount = 0;
                var numCount = 0;
                var specialCount = 0;

                // Each character lands in exactly one bucket, tested in the order upper, lower,
                // digit; spaces, punctuation and letters that have no case all count as special.
                foreach (var letter in NewPassword)
                {
                    if (char.IsUpper(letter))
                    {
                        upperCount++;
                    }
                    else if (char.IsLower(letter))
                    {
                        lowerCount++;
                    }
                    else if (char.IsDigit(letter))
                    {
                        numCount++;
                    }
                    else
                    {
                        specialCount++;
                    }
                }

                if (lowerCount < passwordConstraints.MinLowerCharacters)
                {
                    PasswordComplexityHint = string.Format(ResourcesProvider.GetString("STR_PASSWORD_MIN_LOWER_CHARS"), passwordConstraints.MinLowerCharacters);
                    return false;
                }

                if (upperCount < passwordConstraints.MinUpperCharacters)
                {
                    PasswordComplexityHint = string.Format(ResourcesProvider.GetString("STR_PASSWORD_MIN_UPPER_CHARS"), passwordConstraints.MinUpperCharacters);
                    return false;
                }

                if (numCount < passwordConstraints.MinNumericalCharacters)
                {
                    PasswordComplexityHint = string.Format(ResourcesProvider.GetString("STR_PASSWORD_MIN_NUM_CHARS"), passwordConstraints.MinNumericalCharacters);
                    return false;
                }

                if (specialCount < passwordConstraints.MinSpecialCharacters)
                {
                    PasswordComplexityHint = string.Format(ResourcesProvider.GetString("STR_PASSWORD_MIN_SPECIAL_CHARS"), passwordConstraints.MinSpecialCharacters);
                    return false;
                }
            }

            // Confirmation comes last, so the mismatch hint appears only once the new password
            // passes every other rule.
            if (ConfirmedNewPassword != NewPassword)
            {
                PasswordComplexityHint = ResourcesProvider.GetString("STR_PASSWORD_DONT_MATCH");
                return false;
            }

            return true;
        }

        #endregion

        #region Override

        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);
            // Parameters of any other type are ignored, leaving the fields as they were.
            if (parameters is ChangePasswordParameters pageParameters)
            {
                _manualRequest = pageParameters.ManualRequest;
                _userName = pageParameters.Username;
                _directory = pageParameters.Directory;
                _passwordConstraints = pageParameters.PasswordConstraints;
                _taskCompletionSource = pageParameters.TaskCompletion;
            }
        }

        public override bool OnAndroidBackButtonPressed()
        {
            // The back button behaves exactly like the Cancel command.
            OnCommandCancelExecute();
            return true;
        }

        private void OnCommandCancelExecute()
        {
            try
            {
                // SetResult throws if the task is already completed, for example after a
                // successful send or a second cancel; that exception is only logged.
                _taskCompletionSource?.SetResult(string.Empty);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred when cancelling change password command");
            }
        }

        private bool OnCommandSendCanExecute() => ValidatePassword();

        /// <summary>
        /// Exceptions are caught inside because an async void method has no task to carry them to
        /// the caller.
        /// </summary>
        private async void OnCommandSendExecute()
        {
            try
            {
                if (IsBusy || string.IsNullOrEmpty(NewPassword)) return;
                // Marks a request in flight, so a second tap sees IsBusy and returns at once.
                IsBusy = true;

                // The password calls exist only on MobileClient; with any other client
                // implementation, nothing is sent.
                if (_workspaceSecurityCenterClient is not Client.MobileClient client) return;

                IRestResponse response = null;

                // When the signed-in user has no id or the entity cannot be loaded, response stays
                // null and nothing is sent.
                if (!_manualRequest)
                {
                    response = await client.ChangeExpiredPasswordAsync(_directory, _userName, OldPassword, NewPassword);
                }
                else if (_userIdentityClaimsService.UserId is {} userId &&
                         await client.GetEntityAsync<IUserEntity>(userId) is { } userEntity)
                {
                    response = await userEntity.SafeUpdatePasswordAsync(NewPassword, OldPassword);
                }

                // Only 200 OK completes the task; any other status leaves the page open and shows
                // the server's error text, or an empty hint when there was no response.
                if (response?.StatusCode is System.Net.HttpStatusCode.OK)
                {
                    _taskCompletionSource?.SetResult(NewPassword);
                }
                else
                {
                    PasswordComplexityHint = response?.ExtractErrorMessage() ?? string.Empty;
                }
            }
            catch (Exception e)
            {
                // Failures are logged at information level and leave the caller's task pending.
                _logger.LogInformation(e, "An error has occurred while changing password");
            }
            finally
            {
                IsBusy = false;
            }
        }
#endregion

        #region Destroy

        protected override void Destroy(bool destroying)
        {
            try
            {
                // The event is unsubscribed only when destroying, and base.Destroy runs in every
                // case through the finally.
                if(destroying)
                {
                    _workspaceSecurityCenterClient.UnauthorizedAccess -= ScClientOnUnauthorizedAccess;
                }
            }
            finally
            {
                base.Destroy(destroying);
            }
        }

        #endregion
    }
}
