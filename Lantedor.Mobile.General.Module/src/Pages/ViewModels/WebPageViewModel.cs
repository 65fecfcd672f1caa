/*
 * Backs the web page: InitializeAsync takes the title and address from WebParameters, trims the
 * address and passes it through WebPageUtils.MakeCompatible.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.General.Common;
using Lantedor.Mobile.Interfaces;

namespace Lantedor.Mobile.General.Pages.ViewModels;

/// <summary>
/// The web page opened with <see cref="WebParameters"/>; an address without a scheme gets
/// "http://".
/// </summary>
public sealed class WebPageViewModel : PageViewModelBase
{
    private string _url;

    public WebPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
    }

    public string Url
    {
        get => _url;
        private set => SetProperty(ref _url, value);
    }

    public override Task InitializeAsync(NavigationParameters parameters)
    {
        if (parameters is WebParameters webParameters)
        {
            Title = webParameters.Title;
            // A missing or whitespace address gives null rather than an empty string; parameters
            // of another type leave Title and Url unchanged.
            Url = string.IsNullOrWhiteSpace(webParameters.Url) ? null : WebPageUtils.MakeCompatible(webParameters.Url.Trim());
        }

        return base.InitializeAsync(parameters);
    }
}
