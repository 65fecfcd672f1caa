/*
 * Checks the live status of every directory in the state's previous connections and reports each
 * result through the callback given to the constructor. Connections are grouped by directory, and
 * each group's load-balanced directories are merged into one set that is passed along with the
 * check. Checks run in rounds whose timeouts grow from one second up to no limit. A directory
 * whose check outlasts its round's timeout is queued again for the next, longer round. Processing
 * stops when the execution is cancelled, the queue is empty or the timeouts run out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

/// <summary>
/// Resolves the server statuses.
/// </summary>
internal sealed class ResolveServerStatusesSideEffect
{
    private readonly IServerStatusService _serverStatusService;

    private readonly ILogger _logger;

    /// <summary>
    /// Receives one result per directory whose check completed within its timeout; null is
    /// tolerated because the call uses a null-conditional invoke.
    /// </summary>
    private readonly Action<ResolvedServerStatus?> _onServerStatusReceived;

    /// <summary>
    /// Initializes a new instance of the <see cref="ResolveServerStatusesSideEffect"/> class.
    /// </summary>
    /// <param name="serverStatusService">The server status service.</param>
    /// <param name="loggerFactory">The logger factory.</param>
    /// <param name="onServerStatusReceived">The on server status received.</param>
    public ResolveServerStatusesSideEffect(IServerStatusService serverStatusService,
                                           ILoggerFactory loggerFactory,
                                           Action<ResolvedServerStatus?> onServerStatusReceived)
    {
        _serverStatusService = serverStatusService;
        _logger = loggerFactory.CreateLogger<ResolveServerStatusesSideEffect>();
        _onServerStatusReceived = onServerStatusReceived;
    }

    /// <summary>
    /// Pairs a directory with the union of load-balanced directories from all previous connections
    /// to it, so each directory is checked only once.
    /// </summary>
    private sealed record DirectoryToProcess(string directory, ISet<string> allKnownLoadBalancedDirectories);

    /// <summary>
    /// Executes the specified execution context.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    public async Task ExecuteAsync(Lantedor.FeedbackLoop.ExecutionContext<ResolveServerStatusesState> executionContext)
    {
        var state = executionContext.State;

        // A connection with null LoadBalancedDirectories adds nothing to its group's set, and the
        // set form drops duplicate entries across connections.
        var groupedPreviousConnections = new Queue<DirectoryToProcess>(state.PreviousConnections.GroupBy(signInInfo => signInInfo.Directory)
                                                                            .Select(
                                                                                group => new DirectoryToProcess(group.Key,
                                                                                    @group
                                                                                       .SelectMany(signInInfos => signInInfos.LoadBalancedDirectories ??
                                                                                            Enumerable.Empty<string>())
                                                                                       .ToHashSet())));
        // A stack pops the last pushed item first, so rounds use 1, 5, 10, 20, 30 and 60 seconds,
        // and finally no limit, in that order.
        var timeoutDurations = new Stack<TimeSpan>(new[]
        {
            TimeSpan.MaxValue,
            TimeSpan.FromSeconds(60),
            TimeSpan.FromSeconds(30),
            TimeSpan.FromSeconds(20),
            TimeSpan.FromSeconds(10),
            TimeSpan.FromSeconds(5),
            TimeSpan.FromSeconds(1)
        });

        while (!executionContext.ExecutionShouldBeCancelled() &&
               groupedPreviousConnections.Any() &&
               timeoutDurations.Any())
        {
            var timeoutDuration = timeoutDurations.Pop();
            // The count is taken before the round starts, so directories re-queued during this
            // round wait for the next round and its longer timeout; with three directories and one
            // timing out at 1 second, the 5 second round handles only that one.
            var count = groupedPreviousConnections.Count;
            for (var i = 0; i < count; i++)
            {
                var directoryToProcess = groupedPreviousConnections.Dequeue();

                var timeoutCancellationTokenSource = new CancellationTokenSource();
                // CancelAfter rejects a span as large as TimeSpan.MaxValue, so the last round maps
                // it to an infinite timeout instead.
                timeoutCancellationTokenSource.CancelAfter(timeoutDuration == TimeSpan.MaxValue ? Timeout.InfiniteTimeSpan : timeoutDuration);

                var checkServerStatusCancellationToken = CancellationTokenSource.CreateLinkedTokenSource(executionContext.CancellationToken,
                    timeoutCancellationTokenSource.Token);

                try
                {
                    var resolvedStatus = await _serverStatusService.CheckServerStatusAsync(directoryToProcess.directory,
                        checkServerStatusCancellationToken.Token, directoryToProcess.allKnownLoadBalancedDirectories.ToArray());

                    // A timed-out check discards its result and puts the directory back in the
                    // queue for the next round.
                    if (timeoutCancellationTokenSource.IsCancellationRequested)
                    {
                        groupedPreviousConnections.Enqueue(directoryToProcess);
                        continue;
                    }

                    // The linked token was cancelled but the timeout was not, so the execution
                    // itself was cancelled and no further directories are processed.
                    if (checkServerStatusCancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    _onServerStatusReceived?.Invoke(new ResolvedServerStatus(directoryToProcess.directory, resolvedStatus));
                }
                catch (Exception ex)
                {
                    // The catch covers both the service call and the callback, so a directory
                    // whose check throws is logged and not re-queued.
                    _logger?.LogError(ex, "There was an error invoking onServerStatusReceived");
                }
            }
        }
    }
}
