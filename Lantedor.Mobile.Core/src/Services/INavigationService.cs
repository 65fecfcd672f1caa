using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Core.Services;

/// <summary>
/// Shows the pages registered for navigation by name and closes them. Page view models hear it
/// through <see cref="IInitializeAsync"/>, <see cref="INavigatedAware"/> and
/// <see cref="IConfirmNavigation"/>. A failed navigation is reported in the result, not thrown.
/// </summary>
public interface INavigationService
{
    /// <summary>
    /// Gets whether a navigation is running.
    /// </summary>
    bool IsNavigating { get; }

    /// <summary>
    /// Shows the page registered under <paramref name="name"/>.
    /// </summary>
    /// <param name="name">The name the page was registered for navigation under.</param>
    /// <param name="parameters">Handed to the page's view model; empty parameters when null.</param>
    /// <param name="useModalNavigation">Shows the page as a modal page when true; also when
    /// <paramref name="isPushModal"/>, <paramref name="shouldUseModal"/> or <paramref name="fullscreen"/> is.</param>
    /// <param name="animated">Whether the change is animated.</param>
    /// <param name="type">Where the page goes.</param>
    /// <param name="closeAllModals">Closes the modal pages open before showing the page.</param>
    /// <param name="forwardResult">Whether a result the page gives goes on to the page that opened
    /// the current one; results are always given to the opener of the page itself.</param>
    /// <param name="addToNavigationStack">Whether the page stays on the stack, so going back returns to it.</param>
    Task<INavigationResult> NavigateAsync(string name, NavigationParameters parameters = null,
        bool? useModalNavigation = null, bool animated = true, NavigationType type = NavigationType.Relative,
        bool isPushModal = false, bool shouldUseModal = false, bool fullscreen = false, bool closeAllModals = false,
        bool forwardResult = true, bool addToNavigationStack = true);

    /// <summary>
    /// Shows the page registered under <paramref name="name"/> and waits for the result it gives;
    /// the page is then closed. A page closed without a result gives the default value.
    /// </summary>
    Task<INavigationResult<T>> NavigateAsyncWithResult<T>(string name, TaskCompletionNavigationParameters<T> parameters,
        bool? useModalNavigation = null);

    /// <summary>
    /// Closes the current page, the top modal page when one is open (or when
    /// <paramref name="useModalNavigation"/> is true).
    /// </summary>
    /// <param name="useModalNavigation">Closes the top modal page when true, the top page of the
    /// navigation stack when false, whichever is on top when null.</param>
    /// <param name="animated">Whether the change is animated; <paramref name="animate"/> too.</param>
    /// <param name="isSafe">Reports a failure without doing anything when there is no page to close.</param>
    /// <param name="activateFallbackPage">When there is no page to go back to, closes the current
    /// one anyway and shows the root page.</param>
    Task<INavigationResult> GoBackAsync(bool? useModalNavigation = null, bool animated = true, bool animate = true,
        bool isSafe = false, bool activateFallbackPage = false);

    /// <summary>
    /// Closes every open modal page.
    /// </summary>
    Task<INavigationResult> CloseAllModalAsync();
}
