using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Pages.Flyout.ViewModels
{
	/// <summary>
	/// Header of the flyout: the signed-in user and the system.
	/// </summary>
	public sealed class FlyoutHeaderViewModel : ViewModelBase
	{
		private readonly IUserIdentityClaimsService _userIdentityClaimsService;
		private readonly IWorkspaceSecurityCenterClient _client;

		public FlyoutHeaderViewModel(IUserIdentityClaimsService userIdentityClaimsService, IWorkspaceSecurityCenterClient client, ICommandBuilder commandBuilder)
			: base(commandBuilder)
		{
			_userIdentityClaimsService = userIdentityClaimsService;
			_client = client;
			_userIdentityClaimsService.ClaimsChanged += (_, _) =>
			{
				RaisePropertyChanged(nameof(UserName));
				RaisePropertyChanged(nameof(Directory));
			};
		}

		public string UserName => _userIdentityClaimsService.UserName;

		public string Directory => _client.Directory;
	}
}
