/*
 * Profile action that opens the change-password page with the server's password rules and logs the
 * user off once a new password is reported. Visibility is recomputed on every claims change: the
 * user entity is fetched with only IsFederated, and the action shows only for a non-federated user
 * holding the privilege declared in the attribute. Execution refuses on demo systems, reads five
 * password-rule fields from the system configuration, then navigates and waits for a string
 * result. The entity fetched for visibility is kept in _userEntity and read by GetVisibility.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Application.Pages;
using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using ILogonService = Lantedor.Mobile.Interfaces.Services.ILogonService;

namespace Lantedor.Mobile.Application.ExternalActions
{
    [PrivilegeUsage("{4c1d911f-b123-44fb-8a37-487b8532fc14}")]
    internal sealed class ChangePasswordExternalAction : ExternalModuleActionBase<ProfileActionsContext>
    {
        /// <summary>
        /// Only these fields are requested from the system configuration, and they feed the
        /// PasswordConstraints constructor in this order.
        /// </summary>
        private static readonly string[] SystemConfigurationFieldList =
        {
            nameof(ISystemConfigurationEntity.PasswordMinCharacter),
            nameof(ISystemConfigurationEntity.PasswordMinUpperCharacter),
            nameof(ISystemConfigurationEntity.PasswordMinLowerCharacter),
            nameof(ISystemConfigurationEntity.PasswordMinNumericalCharacter),
            nameof(ISystemConfigurationEntity.PasswordMinSpecialCharacter)
        };

        private readonly IEntityGetter _entityGetter;
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly IToastMessageService _toastMessageService;
        private readonly ILogonService _logonService;
        private readonly INavigationService _navigationService;
        private readonly ILogger<ChangePasswordExternalAction> _logger;
        private readonly IResourcesProviderService _resourcesProviderService;
        /// <summary>
        /// Written by each visibility evaluation; IsVisible is not set in the constructor, so it
        /// keeps the base class's starting value until claims first change.
        /// </summary>
        private IUserEntity _userEntity;
        private readonly IDemoSystemService _demoSystemService;
        private readonly IExecutionScopeService _executionScopeService;
        private readonly IRoleInformationService _roleInformationService;
        
        public ChangePasswordExternalAction(IDemoSystemService demoSystemService,
            IEntityGetter entityGetter,
            IUserIdentityClaimsService userIdentityClaimsService,
            IToastMessageService toastMessageService,
            ILogonService logonService,
            INavigationService navigationService,
            ILogger<ChangePasswordExternalAction> logger,
            IResourcesProviderService resourcesProviderService,
            IExecutionScopeService executionScopeService,
            IRoleInformationService roleInformationService,
            ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            _demoSystemService = demoSystemService;
            _userIdentityClaimsService = userIdentityClaimsService;
            _userIdentityClaimsService.ClaimsChanged += OnUserClaimsChanged;
            _entityGetter = entityGetter;
            _toastMessageService = toastMessageService;
            _logonService = logonService;
            _logger = logger;
            _resourcesProviderService = resourcesProviderService;
            _navigationService = navigationService;
            _executionScopeService = executionScopeService;
            _roleInformationService = roleInformationService;
            Icon = Icons.LockSettings;
            DisplayText = resourcesProviderService.GetString("STR_CHANGE_PASSWORD");
            IsEnable = true;
        }

        private void OnUserClaimsChanged(object sender, EventArgs e)
        {
            // The event handler is synchronous, so evaluation runs detached and its exceptions are
            // logged instead of reaching the event raiser.
            EvaluateVisibilityAsync().OnException(ex => _logger.LogError(ex, "Error while evaluating visibility of action.")).FireAndForget();
        }

        private async Task EvaluateVisibilityAsync()
        {
            // The scope's token cancels the fetch, and HasEnded is checked afterwards so a result
            // arriving after the scope ended is dropped instead of setting visibility.
            var scope = _executionScopeService.BeginScope();
            var token = scope.CancellationToken;
            
            try
            {
                _userEntity = await GetCurrentUserEntityAsync(token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends evaluation silently, leaving both _userEntity and the
                // visibility as they were.
                return;
            }

            if (scope.HasEnded)
            {
                return;
            }

            // Also reached when the claims carry no user id, since the fetch then returns null
            // without a request.
            if (_userEntity == null)
            {
                _logger.LogError("Error occured while fetching current user entity");
                return;
            }

            IsVisible = GetVisibility();
        }
        
        protected override async Task ExecuteAsync(ProfileActionsContext context)
        {
            if (_demoSystemService.IsDemoSystem())
            {
                _toastMessageService.DisplayShortToast(_resourcesProviderService.GetString("STE_MESSAGE_ERROR_CHANGE_PASSWORD_DISABLED"));
                return;
            }
            
            var systemConfig = await _entityGetter.GetEntityAsync<ISystemConfigurationEntity>(Guids.SystemConfiguration, SystemConfigurationFieldList);
            // A null configuration ends the action silently, with no navigation or toast.
            if (systemConfig is not null)
            {
                PasswordConstraints passwordConstraints = new PasswordConstraints(systemConfig.PasswordMinCharacter, systemConfig.PasswordMinUpperCharacter, systemConfig.PasswordMinLowerCharacter, systemConfig.PasswordMinNumericalCharacter, systemConfig.PasswordMinSpecialCharacter);

                var pageParameters = new ChangePasswordParameters
                {
                    ManualRequest = true,
                    Username = _userIdentityClaimsService.UserName,
                    Directory = _roleInformationService.Directory,
                    PasswordConstraints = passwordConstraints
                };

                try
                {
                    // Waits for the page to close; a non-empty string result means the password
                    // changed, anything else is treated as cancelled.
                    var passwordChanged = await _navigationService.NavigateAsyncWithResult<string>(Pages.Pages.ChangePassword.Id, pageParameters, true);

                    if (!string.IsNullOrEmpty(passwordChanged.Result))
                    {
                        _toastMessageService.DisplayLongToast(_resourcesProviderService.GetString("STR_PASSWORD_CHANGED"));
                        // Logoff follows success, then the context is notified; a null context is
                        // tolerated here.
                        await _logonService.LogoffManuallyAsync();
                        context?.OnActionCompleted();
                    }
                }
                catch (Exception ex)
                {
                    // Failures from navigation, logoff or the completion callback are logged and
                    // swallowed, so the user gets no error message.
                    _logger.LogError(ex, "An error has occurred while trying to change password");
                }
            }
        }

        private Task<IUserEntity> GetCurrentUserEntityAsync(System.Threading.CancellationToken cancellationToken)
        {
            if (!_userIdentityClaimsService.UserId.HasValue)
            {
                return Task.FromResult<IUserEntity>(default);
            }

            // Only IsFederated is requested, the single field GetVisibility reads.
            var getEntityTask = _entityGetter.GetEntityAsync<IUserEntity>(_userIdentityClaimsService.UserId.Value, nameof(IUserEntity.IsFederated));

            return getEntityTask.WithCancellation(cancellationToken);
        }
        
        private bool GetVisibility()
        {
            // A null entity makes this false, so the action stays hidden until a user entity is
            // loaded.
            var isNotFederatedUser = _userEntity?.IsFederated == false; 
            // The privilege id checked here is the same one declared in the class attribute.
            return isNotFederatedUser && _userIdentityClaimsService.HasPrivilege("{4c1d911f-b123-44fb-8a37-487b8532fc14}");
        }
    }
}
