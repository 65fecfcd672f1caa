namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// Told when its page is shown by a navigation and when a navigation leaves it.
/// </summary>
public interface INavigatedAware
{
    /// <summary>
    /// Called once the page is shown, on a new page or when coming back to it.
    /// </summary>
    Task OnNavigatedTo(NavigationParameters parameters);

    /// <summary>
    /// Called when another page is shown above it or it is closed.
    /// </summary>
    Task OnNavigatedFrom();
}
