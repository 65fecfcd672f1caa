/*
 * View model for a server status info popup that lets the caller await its dismissal. The caller
 * passes a TaskCompletionSource inside ServerStatusInfoPopupParameters. OnNavigatedTo stores it,
 * and the close command completes it with true.
 */
using System.Threading.Tasks;

using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Navigation;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Popups;

internal sealed class ServerStatusInfoPopupPageViewModel : PageViewModelBase
{
	#region Private Members
	private TaskCompletionSource<bool>? _taskCompletion;
	#endregion

	#region Public Properties

	public IActionCommand CloseDialogCommand { get; }

	#endregion

	#region Constructor / Destructor

	public ServerStatusInfoPopupPageViewModel(
		INavigationService navigationService,
		ICommandBuilder commandBuilder)
		: base(navigationService, commandBuilder)
	{
		CloseDialogCommand = commandBuilder.Build(OnCloseCommandExecute);
	}

	#endregion

	#region Private Methods

	private void OnCloseCommandExecute()
	{
		// TrySetResult keeps repeated close taps harmless, and if no source arrived, closing
		// completes nothing.
		_taskCompletion?.TrySetResult(true);
	}

	#endregion

	#region Public Methods
	public override async Task OnNavigatedTo(NavigationParameters parameters)
	{
		await base.OnNavigatedTo(parameters);

		// Any other parameter type leaves the stored source as it was.
		if (parameters is ServerStatusInfoPopupParameters pageParameters)
		{
			_taskCompletion = pageParameters.TaskCompletion;
		}
	}

	#endregion
}

public sealed class ServerStatusInfoPopupParameters : TaskCompletionNavigationParameters<bool>
{
}
