using Lantedor.Mobile.Application.Events;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Timers;
using ITimer = Lantedor.Mobile.Core.Timers.ITimer;
using Lantedor.Workspace;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Waits for the saved home page to appear among the loaded pages. After the timer fires it falls
/// back to the lowest Priority value, then publishes a navigation request.
/// </summary>
internal sealed class NavigateToHomePageService : INavigateToHomePageService, IDisposable
{
    private readonly ILogger _logger;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IExecutionScopeService _executionScopeService;
    private readonly IWorkspace _workspace;
    private readonly FlyoutNavigationRequestEvent _flyoutNavigationRequestEvent;
    private readonly ITimer _timer;
    private bool _hasTimedOut;

    private bool _isDisposed;
    private IExecutionScope? _currentScope;

    public NavigateToHomePageService(FlyoutNavigationRequestEvent flyoutNavigationRequestEvent,
                                     IApplicationPersistentSettings applicationPersistentSettings,
                                     IExecutionScopeService executionScopeService,
                                     IWorkspace workspace,
                                     ITimer timer,
                                     ILogger<NavigateToHomePageService> logger)
    {
        _applicationPersistentSettings = applicationPersistentSettings;
        _executionScopeService = executionScopeService;
        _workspace = workspace;
        _logger = logger;
        _flyoutNavigationRequestEvent = flyoutNavigationRequestEvent;

        _timer = timer;
        // The fallback can begin about one second after navigation starts, and only if some page
        // has loaded by then.
        _timer.Interval = TimeSpan.FromSeconds(1);

        _timer.OnIntervalElapsed += OnMaxWaitingTimeElapsed;
    }

    public async Task NavigateToHomePageAsync(CancellationToken cancellationToken)
    {
        // The token ends the scope, and the loop polls HasEnded to stop early.
        using var scope = _executionScopeService.BeginScope();
        using var endScopeRegistration = cancellationToken.Register(scope.Dispose);

        _currentScope = scope;

        var homePageId = _applicationPersistentSettings.HomePage;

        ///Module activation is delayed on privileges requests. Once we find ourselves in this
        ///situation we cannot navigate to any page until all privileges has been approved.
        _hasTimedOut = false;

        _timer.Start();

        bool pageFound = false;

        while (!pageFound)
        {
            // An empty Guid never matches a page, so a first run always waits for the timeout.
            pageFound = IsPageLoadedInModule(homePageId);

            if (pageFound)
            {
                //Its ok this loop is only exited after the goal is reached
                break;
            }

            if (_hasTimedOut)
            {
                if (AnyPageLoaded())
                {
                    var firstPage = FindHighestPriorityPage();

                    // Only an unset home page is replaced in settings; a saved one is kept for the
                    // next run and merely overridden this time.
                    if (homePageId == Guid.Empty)
                    {
                        ///Cache firstPage as new home page since home page was never found once
                        _applicationPersistentSettings.HomePage = firstPage;
                    }
                    else
                    {
                        _logger.LogWarning("Module with page {homePageId} took too long to load, using {replacementPage}",
                            homePageId,
                            firstPage);
                    }

                    ///First page become the homepage
                    homePageId = firstPage;

                    pageFound = true;
                }
            }
            
            //We let some time to all modules to load their pages.
            await Task.Delay(50);
            
            if (scope.HasEnded)
            {
                return;
            }
        }

        // The timer is stopped only on success; on cancellation it keeps running until the elapsed
        // handler sees the ended scope.
        _timer.Stop();
        
        //We must not call it with CancellationToken since the exit mechanism is simply interrupted through it
        _flyoutNavigationRequestEvent.Publish(homePageId);
    }

    public void Dispose()
    {
        if (!_isDisposed)
        {
            _isDisposed = true;

            _timer.Stop();
            
            _executionScopeService.EndScope();
            _timer.Dispose();
        }
    }

    private void OnMaxWaitingTimeElapsed(object? sender, TimerElapsedEventArgs e)
    {
        // A tick arriving after the scope ended must not mark a timeout for a call that has
        // already returned.
        if (_currentScope == null || _currentScope.HasEnded)
        {
            return;
        }

        _timer.Stop();
        _hasTimedOut = true;
    }

    private bool IsPageLoadedInModule(Guid pageId)
    {
        return _workspace.Pages.FirstOrDefault(page => page.UniqueId == pageId) != null;
    }

    private bool AnyPageLoaded()
    {
        return _workspace.Pages.Any();
    }

    private Guid FindHighestPriorityPage()
    {
        // Lowest Priority value wins. Pages with equal priority keep their workspace order.
        var firstPage = _workspace.Pages.OrderBy(page => page.Priority).First();

        return firstPage.UniqueId;
    }
}
