using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// The navigation page the application navigates on: going back from it goes through the
/// <see cref="INavigationService"/>, so the pages' view models hear it.
/// </summary>
public class GenNavigationPage : NavigationPage
{
    private readonly INavigationService _navigationService;

    /// <summary>
    /// Creates the navigation page with <paramref name="root"/> as its first page.
    /// </summary>
    public GenNavigationPage(INavigationService navigationService, Page root)
        : base(root)
    {
        _navigationService = navigationService;
    }

    /// <summary>
    /// Creates the navigation page without a page.
    /// </summary>
    public GenNavigationPage(INavigationService navigationService)
    {
        _navigationService = navigationService;
    }

    /// <summary>
    /// Gets whether the page on top (the top modal page when one is open) keeps the back button
    /// for itself: its view model handles it, or the page does, as a popup that must not be
    /// dismissed does.
    /// </summary>
    protected bool IsViewModelBlockingNavigation()
    {
        var page = Navigation.ModalStack?.LastOrDefault() ?? CurrentPage;
        if (page is NavigationPage navigationPage)
        {
            page = navigationPage.CurrentPage;
        }

        return page != null && !ReferenceEquals(page, this)
            && (page.BindingContext is ViewModelBase viewModel && viewModel.OnAndroidBackButtonPressed()
                || page.SendBackButtonPressed());
    }

    /// <summary>
    /// Goes back through the navigation service: closes the top modal page, or else the top page.
    /// </summary>
    protected void CallNavigationService() => _ = _navigationService.GoBackAsync();
}
