/*
 * Profile action that lets the user pick another server and then logs off to switch to it. It is
 * visible only when the sign-in history holds at least one entry that is not a demo directory and
 * matches the directory and username the settings enforce; this is checked at construction and
 * again after each sign-in event. Execution refuses on demo systems, opens the server page with
 * EnableCurrentConnection set to false, records the chosen entry in the history and logs off.
 */
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages;
using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using System.Linq;
using Lantedor.Mobile.Application.Extensions;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Application.ExternalActions
{
    internal sealed class SwitchServerExternalAction : ExternalModuleActionBase<ProfileActionsContext>
    {
        private readonly IDemoSystemService _demoSystemService;
        private readonly ISignInHistoryService _signInHistoryService;
        private readonly IToastMessageService _toastMessageService;
        private readonly ILogonService _logonService;
        private readonly INavigationService _navigationService;
        private readonly IResourcesProviderService _resourcesProviderService;
        private readonly IApplicationPersistentSettings _applicationPersistentSettings;
        private string _currentDirectory;

        public SwitchServerExternalAction(IDemoSystemService demoSystemService,
            ISignInHistoryService signInHistoryService,
            IToastMessageService toastMessageService,
            ILogonService logonService,
            INavigationService navigationService,
            IResourcesProviderService resourcesProviderService,
            IApplicationPersistentSettings applicationPersistentSettings,
            ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            _demoSystemService = demoSystemService;
            _signInHistoryService = signInHistoryService;
            _toastMessageService = toastMessageService;
            _logonService = logonService;
            _navigationService = navigationService;
            _resourcesProviderService = resourcesProviderService;
            _applicationPersistentSettings = applicationPersistentSettings;
            // Each sign-in event re-evaluates visibility, since the history may differ afterwards.
            _signInHistoryService.OnSignedInWithSignInInfo += SignInHistoryServiceOnOnSignedInWithSignInInfo;
            Icon = Icons.ArrowsRotate;
            DisplayText = _resourcesProviderService.GetString("STE_LABEL_SWITCH_SERVER");
            IsVisible = IsSigninHistoryVisible();
            IsEnable = true;
        }

        private void SignInHistoryServiceOnOnSignedInWithSignInInfo(object sender, System.EventArgs e)
        {
            _currentDirectory = _signInHistoryService.GetLastSignedInWith()?.Directory;
            IsVisible = this.IsSigninHistoryVisible();
        }

        protected override async Task ExecuteAsync(ProfileActionsContext context)
        {
            if (_demoSystemService.IsDemoSystem())
            {
                _toastMessageService.DisplayShortToast(_resourcesProviderService.GetString("STE_MESSAGE_ERROR_SWITCH_SERVER_DISABLED"));
                return;
            }

            var parameter = new ServerParameters
            {
                EnableCurrentConnection = false
            };

            // The page returns the chosen SignInInfo; null means nothing was chosen, and the
            // action stops without logging off.
            var signInInfo = (await _navigationService.NavigateAsyncWithResult<SignInInfo>(Pages.Pages.Server.Id, parameter, false)).Result;

            if (signInInfo == null)
            {
                return;
            }

            // Order matters: the choice is recorded before logging off, so it is already in the
            // history when the switch logoff starts.
            _signInHistoryService.SignedInWith(signInInfo);
            await _logonService.LogOffToSwitchServersAsync();
            context.OnActionCompleted();
        }

        private bool IsSigninHistoryVisible()
        {
            // Example: a history holding only demo directories, or only entries whose directory
            // differs from an enforced one, yields no match and hides the action.
            var signInHistory = _signInHistoryService.GetSignInHistory().Where(signinInfo => !_demoSystemService.IsDemoSystem(signinInfo.Directory) && _applicationPersistentSettings.IsSignInInfoRespectingEnforcedValues(signinInfo));
            return signInHistory.Any();
        }
    }
}
