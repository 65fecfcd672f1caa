/*
 * Backs the flyout header. It exposes the signed-in user's name and directory, and re-announces
 * both whenever the claims change. Profile actions are collected as modules register them. Tapping
 * the header closes the flyout and shows an action sheet of the actions that are currently visible
 * and enabled, and the picked one runs with a new ProfileActionsContext. The action list belongs
 * to this view model and only grows.
 */
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lantedor.Mobile.Application.Pages.Flyout.ViewModels
{
	/// <summary>
	/// Header of the flyout: the signed-in user and the system. Tapped, it offers the actions of
	/// the user's profile (switch server, change password or picture, sign out).
	/// </summary>
	public sealed class FlyoutHeaderViewModel : ViewModelBase
	{
		private readonly IUserIdentityClaimsService _userIdentityClaimsService;
		private readonly IWorkspaceSecurityCenterClient _client;
		private readonly IPageDialogService _pageDialogService;
		private readonly IFlyoutPresenter _flyoutPresenter;
		private readonly List<IExternalModuleAction<ProfileActionsContext>> _profileActions = new();

		public FlyoutHeaderViewModel(IUserIdentityClaimsService userIdentityClaimsService, IWorkspaceSecurityCenterClient client,
			IExternalModuleActionService<ProfileActionsContext> profileActionService, IPageDialogService pageDialogService,
			IFlyoutPresenter flyoutPresenter, ICommandBuilder commandBuilder)
			: base(commandBuilder)
		{
			_userIdentityClaimsService = userIdentityClaimsService;
			_client = client;
			_pageDialogService = pageDialogService;
			_flyoutPresenter = flyoutPresenter;
			// Each batch is appended minus the actions already held. Except is set-based, so a
			// batch that names the same action twice adds it only once.
			profileActionService.ExternalModuleActionsInitOrAdded += (_, actions) => _profileActions.AddRange(actions.Except(_profileActions));
			ShowProfileActionsCommand = CreateCommandThatObserveAndChangeIsBusy(ShowProfileActionsAsync);
			_userIdentityClaimsService.ClaimsChanged += (_, _) =>
			{
				RaisePropertyChanged(nameof(UserName));
				RaisePropertyChanged(nameof(Directory));
			};
		}

		public string UserName => _userIdentityClaimsService.UserName;

		public string Directory => _client.Directory;

		public ICommand ShowProfileActionsCommand { get; }

		private async Task ShowProfileActionsAsync()
		{
			_flyoutPresenter.IsPresented = false;
			// Visibility and enablement are checked at tap time, not when actions register, so an
			// action that changes its flags later is offered or hidden accordingly.
			var actions = _profileActions.Where(action => action.IsVisible && action.IsEnable).ToList();
			string picked = await _pageDialogService.DisplayActionSheetAsync(UserName, ResourcesProvider.GetString("STR_CANCEL"), null,
				actions.Select(action => action.DisplayText).ToArray());
			// The pick is matched back by display text. If two actions share a text, the first one
			// runs. Cancel, a dismissed sheet or any text no action has leaves chosen null, and
			// nothing runs.
			var chosen = actions.FirstOrDefault(action => action.DisplayText == picked);
			if (chosen != null)
			{
				await chosen.Command.ExecuteAsync(new ProfileActionsContext());
			}
		}
	}
}
