using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// The support page shows the support portal; the view model only gives its title.
/// </summary>
public sealed class SupportPageViewModel : PageViewModelBase
{
    public SupportPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        Title = ResourcesProvider.GetString("STR_SUPPORT");
    }
}
