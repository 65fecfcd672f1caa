/*
 * Drives the navigation service over a real NavigationPage root. Two pages are registered, and
 * each gets a PageModel that records its lifecycle calls. The container creates models through a
 * delegate that appends each one to _models, so _models[0] belongs to the first page pushed and
 * _models[1] to the second. Tests check call order, failures reported in results rather than
 * thrown, pages opened for a result, and absolute navigation, which clears everything above the
 * root.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Navigation;
using NavigationMode = Lantedor.Mobile.Core.Navigation.NavigationMode;
using NavigationType = Lantedor.Mobile.Core.Services.NavigationType;

namespace Lantedor.Tests.Core;

public sealed class NavigationTests
{
    /// <summary>
    /// Records "init", "to-new" or "to-back", and "from" in call order. AllowLeaving is its answer
    /// to CanNavigateAsync, and false keeps it from being left in either direction.
    /// </summary>
    public sealed class PageModel : IInitializeAsync, INavigatedAware, IConfirmNavigation
    {
        public List<string> Calls { get; } = new();
        public NavigationParameters Parameters { get; private set; }
        public bool AllowLeaving { get; set; } = true;

        public Task InitializeAsync(NavigationParameters parameters)
        {
            Calls.Add("init");
            Parameters = parameters;
            return Task.CompletedTask;
        }

        public Task OnNavigatedTo(NavigationParameters parameters)
        {
            Calls.Add(parameters.IsNavigatingBack ? "to-back" : "to-new");
            return Task.CompletedTask;
        }

        public Task OnNavigatedFrom()
        {
            Calls.Add("from");
            return Task.CompletedTask;
        }

        public Task<bool> CanNavigateAsync(NavigationParameters parameters) => Task.FromResult(AllowLeaving);
    }

    public sealed class FirstPage : ContentPage
    {
        /// <summary>
        /// Calls the factory once, so each page instance gets its own new model.
        /// </summary>
        public FirstPage(Func<PageModel> models) => BindingContext = models();
    }

    public sealed class SecondPage : ContentPage
    {
        public SecondPage(Func<PageModel> models) => BindingContext = models();
    }

    /// <summary>
    /// A typed result parameter: the pushed page is closed when its TaskCompletion gets a result.
    /// </summary>
    public sealed class PickParameters : TaskCompletionNavigationParameters<string> { }

    private readonly List<PageModel> _models = new();
    private readonly NavigationService _navigation;
    /// <summary>
    /// The placeholder page stays at the bottom of the stack. That is why a stack holding one
    /// pushed page counts 2.
    /// </summary>
    private readonly NavigationPage _root = new(new ContentPage());

    public NavigationTests()
    {
        var container = new DryIocContainerExtension();
        // A delegate rather than a type registration, so each created model can be captured in
        // _models.
        container.RegisterDelegate<PageModel>(_ =>
        {
            var model = new PageModel();
            _models.Add(model);
            return model;
        });
        container.RegisterForNavigation<FirstPage>("first");
        container.RegisterForNavigation<SecondPage>("second");
        _navigation = new NavigationService(container, container.NavigationRegistry);
        // The root must be set before any navigation call.
        _navigation.InitWithRootNavigation(_root);
    }

    [Fact]
    public async Task Navigating_initializes_shows_and_going_back_tells_the_page_below()
    {
        var parameters = new NavigationParameters();
        Assert.True((await _navigation.NavigateAsync("first", parameters)).Success);
        Assert.True((await _navigation.NavigateAsync("second")).Success);

        Assert.IsType<SecondPage>(_root.CurrentPage);
        // The page model gets the caller's own parameters object, not a copy.
        Assert.Same(parameters, _models[0].Parameters);
        // Pushing the second page sent "from" to the first.
        Assert.Equal(new[] { "init", "to-new", "from" }, _models[0].Calls);

        Assert.True((await _navigation.GoBackAsync()).Success);

        Assert.IsType<FirstPage>(_root.CurrentPage);
        Assert.Equal("to-back", _models[0].Calls.Last());
        // Going back also marks the first page's original parameters object with the Back mode.
        Assert.Equal(NavigationMode.Back, parameters.NavigationMode);
        Assert.Equal("from", _models[1].Calls.Last());
    }

    [Fact]
    public async Task Failed_or_refused_navigations_are_reported_not_thrown()
    {
        var unknown = await _navigation.NavigateAsync("nowhere");
        Assert.False(unknown.Success);
        // An unknown name gives an unsuccessful result with the exception attached; nothing is
        // thrown.
        Assert.IsType<InvalidOperationException>(unknown.Exception);

        await _navigation.NavigateAsync("first");
        _models[0].AllowLeaving = false;
        // The current model refuses to be left, so the push fails and the first page stays on top.
        Assert.False((await _navigation.NavigateAsync("second")).Success);
        Assert.IsType<FirstPage>(_root.CurrentPage);

        Assert.False((await _navigation.GoBackAsync()).Success);
        _models[0].AllowLeaving = true;
        // This pops the first page and leaves only the root placeholder.
        await _navigation.GoBackAsync();
        // With isSafe and nothing to pop, the result is unsuccessful but carries no exception.
        var nothingLeft = await _navigation.GoBackAsync(isSafe: true);
        Assert.False(nothingLeft.Success);
        Assert.Null(nothingLeft.Exception);
    }

    [Fact]
    public async Task A_page_opened_for_a_result_is_closed_with_it_or_gives_the_default()
    {
        await _navigation.NavigateAsync("first");

        var parameters = new PickParameters();
        // Not awaited: this task completes only when the pushed page is closed.
        var pending = _navigation.NavigateAsyncWithResult("second", parameters);
        // The push happens asynchronously, so the test polls until the second page is current.
        await WaitUntilAsync(() => _root.CurrentPage is SecondPage);
        parameters.TaskCompletion.SetResult("picked");
        var result = await pending;

        Assert.Equal("picked", result.Result);
        // Setting the result also closed the second page.
        Assert.IsType<FirstPage>(_root.CurrentPage);

        var modalParameters = new PickParameters();
        // The third argument opens the page modally, and its parameters are flagged as modal.
        pending = _navigation.NavigateAsyncWithResult("second", modalParameters, true);
        await WaitUntilAsync(() => _root.Navigation.ModalStack.Count == 1);
        Assert.True(modalParameters.IsNavigationModal);
        // Closing the page without setting a result still counts as success, with the default
        // value (null for string) as the result.
        await _navigation.GoBackAsync();
        result = await pending;

        Assert.True(result.Success);
        Assert.Null(result.Result);
        Assert.Empty(_root.Navigation.ModalStack);
    }

    [Fact]
    public async Task Absolute_navigation_keeps_only_the_root_and_closes_modals()
    {
        await _navigation.NavigateAsync("first");
        await _navigation.NavigateAsync("second");
        // The stack is now root, first and second, with a modal page on top.
        await _navigation.NavigateAsync("first", useModalNavigation: true);

        // Absolute navigation closes the modal and leaves only the root placeholder under the new
        // second page.
        await _navigation.NavigateAsync("second", type: NavigationType.Absolute);

        Assert.Empty(_root.Navigation.ModalStack);
        Assert.Equal(2, _root.Navigation.NavigationStack.Count);
        Assert.IsType<SecondPage>(_root.CurrentPage);
    }

    /// <summary>
    /// Polls up to 200 times, 10 ms apart (about two seconds), then asserts. A condition that never
    /// holds fails the test instead of hanging it.
    /// </summary>
    private static async Task WaitUntilAsync(Func<bool> condition)
    {
        for (var i = 0; i < 200 && !condition(); i++)
        {
            await Task.Delay(10);
        }

        Assert.True(condition());
    }
}
