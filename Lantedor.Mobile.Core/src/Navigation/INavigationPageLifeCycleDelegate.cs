namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// Called by the navigation service for every page at each step of its life: registered for
/// aggregation, so every delegate hears every page.
/// </summary>
public interface INavigationPageLifeCycleDelegate
{
    /// <summary>
    /// Called once the page is created, before it is shown.
    /// </summary>
    Task OnInitializeAsync(Page page, NavigationParameters navigationParameters);

    /// <summary>
    /// Called when the page is shown, new or when coming back to it.
    /// </summary>
    void OnNavigatedTo(Page page, NavigationParameters navigationParameters);

    /// <summary>
    /// Called when another page is shown above it or it is closed.
    /// </summary>
    void OnNavigatedFrom(Page page);

    /// <summary>
    /// Called once the page is closed for good.
    /// </summary>
    void OnDestroy(Page page);
}
