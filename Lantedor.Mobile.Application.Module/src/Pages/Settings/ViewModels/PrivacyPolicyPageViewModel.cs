using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// View model of the privacy policy page, which gives its title.
/// </summary>
public sealed class PrivacyPolicyPageViewModel : PageViewModelBase
{
    public PrivacyPolicyPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        Title = ResourcesProvider.GetString("STR_PRIVACY_POLICY");
    }
}
