/*
 * Measures how reachable a server is by calling its server-load endpoint for the entered directory
 * again and again until stopped. Each call is timed and adds one line to an observable log.
 * StartTestCommandAsync runs the loop. OnStopTestCommandExecute cancels the loop and adds a
 * summary of the average delay and the slowest calls. When the page is opened with
 * TestNetworkParameters, a second task stops the test by itself after five seconds and passes the
 * results back to the caller. IsBusy is shared state that the loop, that second task and the
 * commands all read and write. The log can be handed to the platform share sheet as plain text.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Pages.Diagnostics;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

internal partial class TestNetworkPageViewModel : PageViewModelBase
{
    /// <summary>
    /// The delay between tests must stay within these bounds: from 50 ms up to 1000 * 60 = 60000
    /// ms, which is one minute.
    /// </summary>
    public const int MinimumDelayBetweenTestsInMs = 50;
    public const int MaximumDelayBetweenTestsInMs = 1000 * 60;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IPageDialogService _pageDialogService;
    private readonly ILogger _logger;
    /// <summary>
    /// Holds one round-trip time for each successful call in the current run; the stop summary is
    /// computed from it.
    /// </summary>
    private readonly List<TimeSpan> _timeSpans = new();
    /// <summary>
    /// Matches any character outside the range from '!' to 'ÿ'. A space or a character beyond that
    /// range therefore makes the directory entry invalid.
    /// </summary>
    private readonly Regex _invalidCharRegex = new("[^!-ÿ]");
    /// <summary>
    /// Belongs to the current run. It is replaced on each start, cancelled on stop and disposed on
    /// destroy.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;
    /// <summary>
    /// Set only when a caller opened the page through TestNetworkParameters. It is non-null exactly
    /// when the page runs in its results-returning mode.
    /// </summary>
    private TaskCompletionSource<TestNetworkResult>? _taskCompletion;
    private string _directory = string.Empty;
    private int _timeBetweenTests = 100;
    private bool _isDirectoryEntryValid = true;
    private bool _isTimeBetweenTestsValid = true;
    private bool _hasNetworkTestLogs;

    public TestNetworkPageViewModel(INavigationService navigationService, IWorkspaceSecurityCenterClient scClient, ISignInHistoryService signInHistoryService,
        IApplicationPersistentSettings applicationPersistentSettings, IPageDialogService pageDialogService, ILogger<TestNetworkPageViewModel> logger, ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
    {
        _signInHistoryService = signInHistoryService;
        _applicationPersistentSettings = applicationPersistentSettings;
        _workspaceSecurityCenterClient = scClient;
        _pageDialogService = pageDialogService;
        _logger = logger;

        Title = ResourcesProvider.GetString("STE_MENU_ITEM_TEST_NETWORK");

        // Keeps HasNetworkTestLogs in step with the log, so the share command's availability
        // follows whether any lines exist.
        NetworkTestLogs.CollectionChanged += OnNetworkTestLogsCollectionChanged;
        //Command
        StartTestCommand = commandBuilder.ThatObservesProperty(() => Directory).ThatObservesProperty(() => IsBusy).ThatObservesProperty(() => TimeBetweenTests).Build(OnStartTestCommandExecute, OnStartTestCommandCanExecute);
        // Stop is only available while a run is in progress.
        StopTestCommand = commandBuilder.ThatObservesProperty(() => IsBusy).Build(OnStopTestCommandExecute, () => IsBusy);
        ShareCommand = commandBuilder.ThatObservesProperty(() => HasNetworkTestLogs).Build(OnShareCommandExecute, () => HasNetworkTestLogs);
        OnCancelCommand = commandBuilder.Build(OnCancelCommandExecute);
    }

    /// <summary>
    /// Gets the network test logs.
    /// </summary>
    public ObservableCollection<string> NetworkTestLogs { get; } = new();

    /// <summary>
    /// Gets or sets the entered directory.
    /// </summary>
    public string Directory
    {
        get => _directory;
        set => SetProperty(ref _directory, value);
    }

    /// <summary>
    /// Gets or sets the entered time between tests.
    /// </summary>
    public int TimeBetweenTests
    {
        get => _timeBetweenTests;
        set => SetProperty(ref _timeBetweenTests, value);
    }

    /// <summary>
    /// Gets a value indicating whether is the entered directory valid.
    /// </summary>
    public bool IsDirectoryEntryValid
    {
        get => _isDirectoryEntryValid;
        set => SetProperty(ref _isDirectoryEntryValid, value);
    }

    /// <value>
    /// A boolean value indicating whether is the entered delay between tests valid.
    /// </value>
    public bool IsTimeBetweenTestsValid
    {
        get => _isTimeBetweenTestsValid;
        set => SetProperty(ref _isTimeBetweenTestsValid, value);
    }

    /// <value>
    /// A boolean value indicating whether are there network test results available.
    /// </value>
    public bool HasNetworkTestLogs
    {
        get => _hasNetworkTestLogs;
        set => SetProperty(ref _hasNetworkTestLogs, value);
    }

    public IActionCommand StartTestCommand { get; }

    public IActionCommand StopTestCommand { get; }

    public IActionCommand ShareCommand { get; }

    public IActionCommand OnCancelCommand { get; }

    /// <summary>
    /// True when a caller opened the page to wait for its results; the page then shows its own
    /// header with a cancel action.
    /// </summary>
    public bool IsModalPage => _taskCompletion is not null;

    /// <summary>
    /// If a run is in progress, stopping it first adds the summary lines, so the shared text
    /// includes them.
    /// </summary>
    private async Task ExecuteShareCommandAsync()
    {
        // If the busy indicator is on, stop the test
        if (IsBusy)
        {
            OnStopTestCommandExecute();
        }

        try
        {
            var testLogs = new StringBuilder();
            foreach (var log in NetworkTestLogs)
            {
                testLogs.AppendLine(log);
            }

            // AppendLine adds a newline for each entry, so this check fails only when the log has
            // no entries at all.
            if (!string.IsNullOrEmpty(testLogs.ToString()))
            {
                var title = ResourcesProvider.GetString("STR_TEST_NETWORK_SUBJECT");

                var request = new ShareTextRequest
                {
                    Text = testLogs.ToString(),
                    Title = title,
                    Subject = title
                };
                // The live log lines are joined into a single text, and the title is used as both
                // the title and the subject of the share request.
                await Share.RequestAsync(request);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while sharing Network test results");
            // Sharing failures are logged and shown in a dialog rather than passed back to the
            // caller.
            await _pageDialogService.DisplayAlertAsync(ResourcesProvider.GetString("STR_ERROR"), ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"), ResourcesProvider.GetString("STR_OK"));
        }
    }

    /// <summary>
    /// Clears the previous run's lines and timings before starting, so the results and the summary
    /// cover only this run.
    /// </summary>
    private async Task StartTestCommandAsync()
    {
        IsBusy = true;

        NetworkTestLogs.Clear();
        _timeSpans.Clear();

        // Started before the loop so that its five-second window begins together with the first
        // request. It returns at once when no caller is waiting for results.
        var stopTestAndCollectResultsTask = StopTestAndCollectResultsTask();

        // Disposes the previous run's source before creating a new one, so stop and destroy always
        // act on the newest token.
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = new CancellationTokenSource();
        var runToken = _cancellationTokenSource.Token;

        while (IsBusy && !runToken.IsCancellationRequested)
        {
            DateTime dateReference = DateTime.Now;
            // Each request gets its own five-second limit. The linked token ends the request
            // either on that timeout or when the run is stopped.
            var timeOut = new CancellationTokenSource(TimeSpan.FromSeconds(5)); //Max wait per request
            var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(runToken, timeOut.Token);
            string message;

            try
            {
                await _workspaceSecurityCenterClient.GetServerLoadAsync(Directory, cancellationTokenSource.Token);
                
                // The measured time covers the whole awaited call. For example, a call that starts
                // at 10:00:00.000 and returns at 10:00:00.120 records 120 ms.
                var delay = DateTime.Now - dateReference;
                _timeSpans.Add(delay);
                message = string.Format(ResourcesProvider.GetString("STE_MESSAGE_INFO_REACHED_SERVER_IN"), delay.TotalMilliseconds);
            }
            catch (TaskCanceledException)
            {
                // Cancellation from the timeout and from a stop both land here. After a stop, the
                // check below keeps this message out of the log.
                message = ResourcesProvider.GetString("STE_MESSAGE_ERROR_UNABLE_TO_REACH_SERVER")+ ": " +ResourcesProvider.GetString("STR_REQUEST_TIMED_OUT");
            }
            catch (Exception ex)
            {
                // Falls back to the raw exception text. Below, a REST response carried by the
                // exception or by its inner exception replaces it with the server's extracted
                // error message.
                message = ex.Message;

                // Try to use custom message if available, otherwise fallback to exception message
                if (ex is Lantedor.Sdk.Rest.Client.Connection.RestResponseException restResponseEx)
                {
                    if (restResponseEx.Response != null)
                    {
                        message = ResourcesProvider.GetString("STE_MESSAGE_ERROR_UNABLE_TO_REACH_SERVER") + ": " + restResponseEx.Response.ExtractErrorMessage();
                    }
                }
                else if (ex.InnerException is Lantedor.Sdk.Rest.Client.Connection.RestResponseException innerEx && innerEx.Response != null)
                {
                    message = ResourcesProvider.GetString("STE_MESSAGE_ERROR_UNABLE_TO_REACH_SERVER") + ": " + innerEx.Response.ExtractErrorMessage();
                }
            }
            finally
            {
                timeOut?.Dispose();
                cancellationTokenSource?.Dispose();
            }
          

            // needed to verify IsBusy again so that the last request doesn't log since test was canceled
            if (IsBusy && !runToken.IsCancellationRequested)
            {
                NetworkTestLogs.Add(message);
                try
                {
                    // Waits the configured delay using the run token, so a stop interrupts the
                    // wait at once. The cancellation exception that follows is deliberately
                    // swallowed.
                    await Task.Delay(TimeSpan.FromMilliseconds(TimeBetweenTests), runToken);
                }
                catch (TaskCanceledException)
                {
                }
            }
        }

        // The loop ends after a stop. Awaiting here makes sure the results are handed back before
        // this method finishes.
        await stopTestAndCollectResultsTask;
    }

    private void OnNetworkTestLogsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        var hasContent = NetworkTestLogs.Any();
        if (hasContent != HasNetworkTestLogs)
        {
            HasNetworkTestLogs = hasContent;
        }
    }

    private void OnShareCommandExecute()
    {
        // Runs without awaiting; any exception that escapes is only logged.
        ExecuteShareCommandAsync().OnException(exception => { _logger.LogError(exception, "Error when ExecuteShareCommandAsync"); }).FireAndForget();
    }

    private void OnStartTestCommandExecute()
    {
        StartTestCommandAsync().OnException(exception => { _logger.LogError(exception, "Error when StartTestCommandAsync"); }).FireAndForget();
    }

    private async Task CollectNetworkResultsCondition()
    {
        // wait 5 seconds to collect all network results
        var stopTime = DateTime.Now.AddSeconds(5);
        // Polls every 500 ms and returns after five seconds, or as soon as IsBusy turns false.
        while (DateTime.Now <= stopTime && IsBusy)
        {
            await Task.Delay(500);
        }
    }

    private async Task StopTestAndCollectResultsTask()
    {
        if (_taskCompletion == null)
        {
            return;
        }

        try
        {
            // Sets IsBusy again so the polling loop runs even when this is called outside the
            // normal start path.
            IsBusy = true;
            await CollectNetworkResultsCondition();
            // Uses the stop command so the run is cancelled and the summary is added before the
            // result is built.
            StopTestCommand.Execute();

            // The result refers to the view model's own log collection together with the current
            // directory and delay.
            _taskCompletion?.TrySetResult(new TestNetworkResult
            {
                Directory = Directory,
                NetworkTestLogs = NetworkTestLogs,
                TimeBetweenTests = TimeBetweenTests,
            });

        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An error occurred while collecting network test results");
        }
        finally
        {
            // Clearing IsBusy also ends the test loop if it is still running.
            IsBusy = false;
        }
    }

    private void OnStopTestCommandExecute()
    {
        IsBusy = false;
        _cancellationTokenSource?.Cancel();

        // When no call succeeded, a single error line is added instead of the summary.
        if (_timeSpans.Count > 0)
        {
            // Sorts the calls from slowest to fastest and keeps at most ten of them. For example,
            // times of 80, 200 and 120 ms give an average of 133.33 and the line "200 - 120 - 80
            // ms".
            var orderByDescending = _timeSpans.OrderByDescending(item => item.TotalMilliseconds);
            var items = orderByDescending.Take(10).ToList();

            var averageDelay = _timeSpans.Average(item => item.TotalMilliseconds);

            NetworkTestLogs.Add("-------------------------------------------------------");
            NetworkTestLogs.Add(string.Format(ResourcesProvider.GetString("STE_MESSAGE_INFO_AVERAGE_CALL_DELAY"), averageDelay));
            NetworkTestLogs.Add(string.Empty);
            NetworkTestLogs.Add(string.Format(ResourcesProvider.GetString("STE_MESSAGE_INFO_PEEK_CALL_DELAYS"), items.Count()));

            var sb = new StringBuilder();
            items.ForEach(item => sb.Append($"{item.TotalMilliseconds} - "));
            // Removes the trailing " - " after the last value. The list is never empty here, so
            // the string always has that suffix.
            sb.Remove(sb.Length - 3, 3);

            NetworkTestLogs.Add($"{sb} ms");
        }
        else
        {
            NetworkTestLogs.Add(string.Format(ResourcesProvider.GetString("STE_MESSAGE_ERROR_NO_CALL_SENT_TO_SERVER")));
        }
    }

    /// <summary>
    /// Besides answering, this updates the two validity flags that the page shows. A blank
    /// directory leaves its flag at the earlier value.
    /// </summary>
    private bool OnStartTestCommandCanExecute()
    {
        // only validate if there is an entry
        if (!string.IsNullOrWhiteSpace(Directory))
        {
            IsDirectoryEntryValid = !_invalidCharRegex.IsMatch(Directory);
        }

        // Both ends are inclusive, so 50 and 60000 ms are accepted, while 49 ms is rejected.
        IsTimeBetweenTestsValid = TimeBetweenTests >= MinimumDelayBetweenTestsInMs && TimeBetweenTests <= MaximumDelayBetweenTestsInMs;

        return !IsBusy && !string.IsNullOrEmpty(Directory) && IsDirectoryEntryValid && IsTimeBetweenTestsValid;
    }

    private void OnCancelCommandExecute()
    {
        try
        {
            IsBusy = true;
            // The waiting caller receives null, which stands for a cancelled test with no results.
            _taskCompletion?.TrySetResult(null!);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occurred while canceling the network test");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Directory of the system last signed into, or empty when there is none.
    /// </summary>
    private string GetLastSystemDirectory() => _signInHistoryService.GetLastSignedInWith()?.Directory ?? string.Empty;

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        // Prefills the directory each time the page is shown, using the last system the user
        // signed into.
        Directory = GetLastSystemDirectory();
        if (parameters is TestNetworkParameters pageParameters)
        {
            _taskCompletion = pageParameters.TaskCompletion;
            // IsModalPage is computed from _taskCompletion, so bindings must be told about the
            // change by hand.
            RaisePropertyChanged(nameof(IsModalPage));
        }
    }

    protected override void Destroy(bool destroying)
    {
        // Unsubscribes from the log and disposes the run's token source.
        base.Destroy(destroying);
        NetworkTestLogs.CollectionChanged -= OnNetworkTestLogsCollectionChanged;
        _cancellationTokenSource?.Dispose();
    }
}
