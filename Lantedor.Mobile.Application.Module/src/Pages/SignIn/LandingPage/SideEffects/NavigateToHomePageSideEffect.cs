using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

/// <summary>
/// Navigates to the home page.
/// </summary>
internal sealed class NavigateToHomePageSideEffect
{
    private readonly INavigationService _navigationService;
    private readonly IThreadService     _threadService;

    public NavigateToHomePageSideEffect( INavigationService navigationService, IThreadService threadService )
    {
        _navigationService = navigationService;

        _threadService = threadService;
    }

    /// <summary>
    /// Executes the navigation to the home page.
    /// </summary>
    /// <returns>A task that completes when the navigation has run on the main thread.</returns>
    public Task ExecuteAsync() =>
        _threadService.InvokeOnMainThreadAsync( ()
                                                    => _navigationService.NavigateAsync( "UserSessionStartupPage" ) );
}
