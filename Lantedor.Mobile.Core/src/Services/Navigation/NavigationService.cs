/*
 * Each public navigation runs through RunAsync on the UI dispatcher, which counts running
 * navigations for IsNavigating and turns any exception into a failed result. NavigateCoreAsync
 * looks up the page type by name, has the container build the page, and keeps its parameters in a
 * weak table. It then initializes the life cycle delegates, the view model and the bound child
 * view models, tells the page being left, pushes the new page and trims the stack. Pops made here
 * go through PopAsync, while pops the platform makes reach OnRootNavigationPopped; both paths end
 * in Destroy. InitWithRootNavigation must run first, or every navigation fails.
 */
using System.Runtime.CompilerServices;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Navigation;
using NavigationMode = Lantedor.Mobile.Core.Navigation.NavigationMode;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Services.Navigation;

/// <summary>
/// Navigation on the application's root <see cref="NavigationPage"/>: pages registered by name are
/// built by the container, their view models (and those their views hand to them) initialized and
/// told when they are shown and left, the page life cycle delegates told at each step, and the
/// parameters of a page closed without giving its result complete with the default value.
/// </summary>
public sealed class NavigationService : INavigationService, IGenNavigation
{
    private readonly IContainerProvider _containerProvider;
    private readonly NavigationRegistry _navigationRegistry;
    private readonly ILogger<NavigationService> _logger;
    /// <summary>
    /// Keyed weakly by page, so stored parameters never keep a closed page alive; Destroy removes
    /// the entry when the page closes.
    /// </summary>
    private readonly ConditionalWeakTable<Page, NavigationParameters> _pageParameters = new();
    /// <summary>
    /// Resolved on first use and then cached for the life of the service.
    /// </summary>
    private List<INavigationPageLifeCycleDelegate> _lifeCycleDelegates;
    private int _runningNavigations;
    /// <summary>
    /// Stays above zero while PopAsync is popping, so the Popped and ModalPopped events raised by
    /// its own pops are ignored.
    /// </summary>
    private int _ownPops;

    public NavigationService(IContainerProvider containerProvider, NavigationRegistry navigationRegistry,
        ILogger<NavigationService> logger = null)
    {
        _containerProvider = containerProvider;
        _navigationRegistry = navigationRegistry;
        _logger = logger;
    }

    /// <inheritdoc />
    public bool IsNavigating => _runningNavigations > 0;

    /// <inheritdoc />
    public NavigationPage RootNavigation { get; private set; }

    /// <inheritdoc />
    public void InitWithRootNavigation(NavigationPage rootNavigation)
    {
        // Unsubscribing from the previous root stops a replaced root from still reporting its pops
        // here.
        if (RootNavigation != null)
        {
            RootNavigation.Popped -= OnRootNavigationPopped;
        }

        RootNavigation = rootNavigation;
        if (RootNavigation != null)
        {
            RootNavigation.Popped += OnRootNavigationPopped;
        }

        // A modal page the platform closes (the back button pops it itself) too.
        if (Application.Current is { } application)
        {
            // Removing before adding keeps a single subscription when this method is called more
            // than once.
            application.ModalPopped -= OnModalPopped;
            application.ModalPopped += OnModalPopped;
        }
    }

    /// <summary>
    /// Modal pages closed by the platform follow the same path as pushed pages, including the
    /// _ownPops check.
    /// </summary>
    private void OnModalPopped(object sender, ModalPoppedEventArgs e) => OnRootNavigationPopped(sender, new NavigationEventArgs(e.Modal));

    /// <inheritdoc />
    public async Task<INavigationResult> NavigateAsync(string name, NavigationParameters parameters = null,
        bool? useModalNavigation = null, bool animated = true, NavigationType type = NavigationType.Relative,
        bool isPushModal = false, bool shouldUseModal = false, bool fullscreen = false, bool closeAllModals = false,
        bool forwardResult = true, bool addToNavigationStack = true)
    {
        // Any one of the modal flags, or the Modal type, is enough to push modally.
        var modal = useModalNavigation == true || isPushModal || shouldUseModal || fullscreen || type == NavigationType.Modal;
        // A Relative navigation that must not stay on the stack becomes Replace. With [A, B] shown
        // and C opened this way, the stack becomes [A, C].
        if (!addToNavigationStack && type == NavigationType.Relative)
        {
            type = NavigationType.Replace;
        }

        var (result, _) = await NavigateCoreAsync(name, parameters, modal, animated, type, closeAllModals);
        return result;
    }

    /// <inheritdoc />
    public async Task<INavigationResult<T>> NavigateAsyncWithResult<T>(string name,
        TaskCompletionNavigationParameters<T> parameters, bool? useModalNavigation = null)
    {
        // A null argument gets its own completion source, so the wait below always has a task.
        parameters ??= new TaskCompletionNavigationParameters<T>();
        var (result, page) = await NavigateCoreAsync(name, parameters, useModalNavigation == true, true,
            NavigationType.Relative, false);
        if (!result.Success)
        {
            // The source is completed even on failure, so nothing else is left waiting on it.
            parameters.TaskCompletion.TrySetResult(default);
            return new NavigationResult<T>(false, result.Exception, default);
        }

        // Resumes once the task completes, either from the opened page or through the OnPageClosed
        // call that Destroy makes on these same parameters.
        var value = await parameters.TaskCompletion.Task;
        // ClosePageAsync does nothing when the page has already left both stacks, so a page closed
        // by the user is not closed twice.
        await OnUiThreadAsync(() => ClosePageAsync(page));
        return new NavigationResult<T>(true, null, value);
    }

    /// <inheritdoc />
    public Task<INavigationResult> GoBackAsync(bool? useModalNavigation = null, bool animated = true, bool animate = true,
        bool isSafe = false, bool activateFallbackPage = false)
        => RunAsync(async () =>
        {
            var root = GetRootNavigation();
            // Without an explicit choice, a modal page is popped whenever one is shown.
            var modal = useModalNavigation ?? root.Navigation.ModalStack.Count > 0;
            var page = modal ? root.Navigation.ModalStack.LastOrDefault() : root.CurrentPage;
            // A modal pop only needs a modal page, but a stack pop needs more than the root page.
            var canPop = modal ? page != null : root.Navigation.NavigationStack.Count > 1;
            if (!canPop)
            {
                if (activateFallbackPage && !modal)
                {
                    // Nothing to go back to: the root page stays shown.
                    return NavigationResult.Succeeded;
                }

                // With isSafe set, the failure carries no exception.
                return new NavigationResult(false, isSafe ? null : new InvalidOperationException("There is no page to go back from."));
            }

            var backParameters = NavigationParameters.CreateFrom(NavigationMode.Back);
            // The shown view model can refuse to close; that counts as a failure with no
            // exception.
            if (page?.BindingContext is IConfirmNavigation confirmNavigation
                && !await confirmNavigation.CanNavigateAsync(backParameters))
            {
                return new NavigationResult(false, null);
            }

            // The pop is animated only when both animation flags are true.
            await PopAsync(root, page, modal, animated && animate);
            await NavigatedToAsync(GetCurrentPage(), NavigationMode.Back);
            return NavigationResult.Succeeded;
        });

    /// <inheritdoc />
    public Task<INavigationResult> CloseAllModalAsync()
        => RunAsync(async () =>
        {
            var root = GetRootNavigation();
            // With no modal page open, the call succeeds without doing anything.
            if (root.Navigation.ModalStack.Count == 0)
            {
                return NavigationResult.Succeeded;
            }

            await PopAllModalsAsync(root, true);
            await NavigatedToAsync(GetCurrentPage(), NavigationMode.Back);
            return NavigationResult.Succeeded;
        });

    private Task<(INavigationResult, Page)> NavigateCoreAsync(string name, NavigationParameters parameters, bool modal,
        bool animated, NavigationType type, bool closeAllModals)
        => RunAsync<(INavigationResult, Page)>(async () =>
        {
            // The exception thrown here is caught by RunAsync and becomes a failed result.
            if (!_navigationRegistry.TryGetPageType(name, out var pageType))
            {
                throw new InvalidOperationException($"No page is registered for navigation under '{name}'.");
            }

            var root = GetRootNavigation();
            parameters ??= new NavigationParameters();
            parameters.NavigationMode = NavigationMode.New;

            var current = GetCurrentPage();
            // The page being left can cancel the navigation before the new page is even built.
            if (current?.BindingContext is IConfirmNavigation confirmNavigation
                && !await confirmNavigation.CanNavigateAsync(parameters))
            {
                return (new NavigationResult(false, null), null);
            }

            var page = (Page)_containerProvider.Resolve(pageType);
            // Modal pages are closed only when some are open and closeAllModals, Absolute or
            // Forward asks for it.
            var popsModals = (closeAllModals || type is NavigationType.Absolute or NavigationType.Forward) && root.Navigation.ModalStack.Count > 0;
            // Over a modal page (not a popup) a page can only show as modal too; pushed below it, it would stay hidden.
            modal |= page is PopupPage || (!popsModals && root.Navigation.ModalStack.LastOrDefault() is Page top and not PopupPage);
            parameters.IsNavigationModal = modal;
            // AddOrUpdate overwrites the entry if the same page instance is navigated to again.
            _pageParameters.AddOrUpdate(page, parameters);

            // The delegates, then the page's view model, then its child view models are all
            // initialized before the page is shown.
            foreach (var lifeCycleDelegate in GetLifeCycleDelegates())
            {
                await lifeCycleDelegate.OnInitializeAsync(page, parameters);
            }

            if (page.BindingContext is IInitializeAsync initializeAsync)
            {
                await initializeAsync.InitializeAsync(parameters);
            }

            foreach (var child in GetBoundChildViewModels(page).OfType<IInitializeAsync>())
            {
                await child.InitializeAsync(parameters);
            }

            if (popsModals)
            {
                await PopAllModalsAsync(root, animated);
                // After the modal pages are closed, the page being left is whichever page is now
                // on top.
                current = GetCurrentPage();
            }

            await NavigatedFromAsync(current);

            if (modal)
            {
                await root.Navigation.PushModalAsync(page, animated);
            }
            else
            {
                // The stack is copied before the push so the removals below act on the pages that
                // were there before. With [A, B, C]: Absolute removes B and C; Forward removes A,
                // B and C; Replace removes C; with only [A], Replace removes nothing.
                var previous = root.Navigation.NavigationStack.ToList();
                await root.PushAsync(page, animated);
                // Absolute keeps only the root page under the new one; Forward keeps none; Replace removes the page it replaces.
                var removed = type switch
                {
                    NavigationType.Absolute => previous.Skip(1).ToList(),
                    NavigationType.Forward => previous,
                    NavigationType.Replace when previous.Count > 1 => previous.Skip(previous.Count - 1).ToList(),
                    _ => new List<Page>(),
                };
                foreach (var removedPage in removed)
                {
                    root.Navigation.RemovePage(removedPage);
                    // The current page was already told it was left above, so it is not told a
                    // second time.
                    if (!ReferenceEquals(removedPage, current))
                    {
                        await NavigatedFromAsync(removedPage);
                    }

                    Destroy(removedPage);
                }
            }

            await NavigatedToAsync(page, NavigationMode.New);
            return (NavigationResult.Succeeded, page);
        }, exception => (new NavigationResult(false, exception), null));

    /// <summary>
    /// Closes the page that gave NavigateAsyncWithResult its value, wherever that page now sits.
    /// </summary>
    private async Task ClosePageAsync(Page page)
    {
        var root = RootNavigation;
        if (page == null || root == null)
        {
            return;
        }

        var modalStack = root.Navigation.ModalStack;
        var navigationStack = root.Navigation.NavigationStack;
        // A page on top is popped with a normal back navigation, but the root page of the
        // navigation stack is never popped here.
        if (ReferenceEquals(modalStack.LastOrDefault(), page)
            || (modalStack.Count == 0 && ReferenceEquals(navigationStack.LastOrDefault(), page) && navigationStack.Count > 1))
        {
            await GoBackAsync(modalStack.Count > 0);
        }
        else if (navigationStack.Skip(1).Contains(page))
        {
            root.Navigation.RemovePage(page);
            await NavigatedFromAsync(page);
            Destroy(page);
        }
    }

    private async Task PopAllModalsAsync(NavigationPage root, bool animated)
    {
        // Each pass pops whichever modal page is now on top, until none are left.
        while (root.Navigation.ModalStack.Count > 0)
        {
            await PopAsync(root, root.Navigation.ModalStack.Last(), true, animated);
        }
    }

    private async Task PopAsync(NavigationPage root, Page page, bool modal, bool animated)
    {
        // The page is told it is left before the platform pops it.
        await NavigatedFromAsync(page);
        _ownPops++;
        try
        {
            if (modal)
            {
                await root.Navigation.PopModalAsync(animated);
            }
            else
            {
                await root.PopAsync(animated);
            }
        }
        finally
        {
            // The finally block restores the counter even when the pop throws, so later platform
            // pops are still handled.
            _ownPops--;
        }

        Destroy(page);
    }

    private async Task NavigatedToAsync(Page page, NavigationMode navigationMode)
    {
        if (page == null)
        {
            return;
        }

        // Pages this service did not open, such as the root page, get fresh parameters. The stored
        // parameters object has its mode changed in place.
        var parameters = _pageParameters.TryGetValue(page, out var pageParameters) ? pageParameters : new NavigationParameters();
        parameters.NavigationMode = navigationMode;
        foreach (var lifeCycleDelegate in GetLifeCycleDelegates())
        {
            // The delegates are called synchronously, before the view models are awaited.
            lifeCycleDelegate.OnNavigatedTo(page, parameters);
        }

        if (GetViewModel(page) is INavigatedAware navigatedAware)
        {
            await navigatedAware.OnNavigatedTo(parameters);
        }

        foreach (var child in GetBoundChildViewModels(page).OfType<INavigatedAware>())
        {
            await child.OnNavigatedTo(parameters);
        }
    }

    private async Task NavigatedFromAsync(Page page)
    {
        if (page == null)
        {
            return;
        }

        foreach (var lifeCycleDelegate in GetLifeCycleDelegates())
        {
            lifeCycleDelegate.OnNavigatedFrom(page);
        }

        if (GetViewModel(page) is INavigatedAware navigatedAware)
        {
            await navigatedAware.OnNavigatedFrom();
        }

        foreach (var child in GetBoundChildViewModels(page).OfType<INavigatedAware>())
        {
            await child.OnNavigatedFrom();
        }
    }

    private void Destroy(Page page)
    {
        // Only pages opened through NavigateCoreAsync have parameters to complete, but the
        // delegates are told about every page.
        if (_pageParameters.TryGetValue(page, out var parameters))
        {
            parameters.OnPageClosed();
            _pageParameters.Remove(page);
        }

        foreach (var lifeCycleDelegate in GetLifeCycleDelegates())
        {
            lifeCycleDelegate.OnDestroy(page);
        }
    }

    /// <summary>
    /// A page closed by the platform (the navigation bar's back button) goes through the same
    /// steps as one closed by <see cref="GoBackAsync"/>.
    /// </summary>
    private async void OnRootNavigationPopped(object sender, NavigationEventArgs e)
    {
        // An async void handler has no caller to await it, so its failures are caught and logged
        // below rather than left to propagate.
        if (_ownPops > 0 || e.Page == null)
        {
            return;
        }

        try
        {
            await NavigatedFromAsync(e.Page);
            Destroy(e.Page);
            await NavigatedToAsync(GetCurrentPage(), NavigationMode.Back);
        }
        catch (Exception exception)
        {
            _logger?.LogError(exception, "Error while handling the page closed by the platform");
        }
    }

    /// <summary>
    /// A nested NavigationPage is represented by the view model of its current page.
    /// </summary>
    private static object GetViewModel(Page page) => page is NavigationPage navigationPage
        ? navigationPage.CurrentPage?.BindingContext
        : page.BindingContext;

    /// <summary>
    /// The view models of the page's views handed to a parent view model (through
    /// <see cref="Mvvm.ViewModelHelper.ViewModelBindingProperty"/>), outermost first: they share the
    /// page's navigation, so they are initialized with its parameters and told when it is shown and left.
    /// The tabs of a tabbed page, each bound to its own view model, count as such views.
    /// </summary>
    private static List<object> GetBoundChildViewModels(Page page)
    {
        var pageViewModel = GetViewModel(page);
        var viewModels = new List<object>();
        // The walk starts from the children of the page, or from the current page of a
        // NavigationPage; a null start gives an empty queue.
        var pending = new Queue<IVisualTreeElement>(((IVisualTreeElement)(page is NavigationPage navigationPage ? navigationPage.CurrentPage : page))?.GetVisualChildren() ?? []);
        // A breadth-first walk, so view models closer to the page come first.
        while (pending.Count > 0)
        {
            var element = pending.Dequeue();
            // The page's own view model, and any view model already found, are skipped, so each
            // one is initialized and notified only once.
            if (element is BindableObject bindable && (bindable.IsSet(Mvvm.ViewModelHelper.ViewModelBindingProperty) || element is Page { Parent: MultiPage<Page> })
                && bindable.BindingContext is { } viewModel && viewModel != pageViewModel && !viewModels.Contains(viewModel))
            {
                viewModels.Add(viewModel);
            }

            foreach (var child in element.GetVisualChildren())
            {
                pending.Enqueue(child);
            }
        }

        return viewModels;
    }

    private Page GetCurrentPage()
    {
        var root = RootNavigation;
        if (root == null)
        {
            return null;
        }

        // A modal page on top takes precedence over the root's current page.
        return root.Navigation.ModalStack.LastOrDefault() ?? root.CurrentPage;
    }

    private NavigationPage GetRootNavigation()
        => RootNavigation ?? throw new InvalidOperationException("The root navigation page is not set.");

    /// <summary>
    /// Null entries from the container are dropped before caching.
    /// </summary>
    private List<INavigationPageLifeCycleDelegate> GetLifeCycleDelegates()
        => _lifeCycleDelegates ??= _containerProvider.ResolveMany<INavigationPageLifeCycleDelegate>().Where(d => d != null).ToList();

    private Task<INavigationResult> RunAsync(Func<Task<INavigationResult>> navigation)
        => RunAsync(navigation, exception => new NavigationResult(false, exception));

    /// <summary>
    /// onFailure shapes the failed result; for NavigateCoreAsync this is a failure together with a
    /// null page.
    /// </summary>
    private Task<T> RunAsync<T>(Func<Task<T>> navigation, Func<Exception, T> onFailure)
        => OnUiThreadAsync(async () =>
        {
            _runningNavigations++;
            try
            {
                return await navigation();
            }
            catch (Exception exception)
            {
                _logger?.LogError(exception, "Navigation failed");
                return onFailure(exception);
            }
            finally
            {
                _runningNavigations--;
            }
        });

    /// <summary>
    /// This wraps a plain task into a Task&lt;bool&gt; so that the single dispatch path below
    /// serves both.
    /// </summary>
    private static Task OnUiThreadAsync(Func<Task> action) => OnUiThreadAsync(async () =>
    {
        await action();
        return true;
    });

    private static Task<T> OnUiThreadAsync<T>(Func<Task<T>> func)
    {
        var dispatcher = Application.Current?.Dispatcher;
        // The function runs directly when there is no dispatcher or the caller is already on its
        // thread; otherwise it is dispatched.
        return dispatcher == null || !dispatcher.IsDispatchRequired ? func() : dispatcher.DispatchAsync(func);
    }
}
