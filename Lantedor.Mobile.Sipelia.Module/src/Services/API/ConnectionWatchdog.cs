/*
 * Keeps a server-sent-event connection alive by calling the supplied start function again and
 * again until it reports cancellation or the watchdog is stopped. Start launches one background
 * loop that creates a fresh CancellationTokenSource for each attempt and awaits start. Unless the
 * result is Canceled, the loop waits a backoff delay and tries again. StopAsync and Dispose clear
 * the running flag and cancel the current token. StopAsync also awaits the loop, and RestartAsync
 * chains StopAsync and then Start.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Microsoft.Extensions.Logging;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Sipelia.Services.API;

public class ConnectionWatchdog : IConnectionWatchdog, IDisposable
{
    private readonly Func<CancellationTokenSource, Task<ServerSentEventReceiverResult>> _start;

    private CancellationTokenSource _cancellationToken;
    private Task _ongoingOperation;
    private bool _shouldBeRunning;
    /// <summary>
    /// Delays in milliseconds, indexed by the count of consecutive failed attempts. Index 0 is used
    /// after an established connection, so reconnection is immediate.
    /// </summary>
    private int[] ExponentialBackoffMS = { 0, 500, 1000, 2000, 4000 };

    public ConnectionWatchdog(Func<CancellationTokenSource, Task<ServerSentEventReceiverResult>> start)
    {
        _start = start;
    }

    public void Dispose()
    {
        Cancel();
    }

    public bool Start()
    {
        _shouldBeRunning = true;
        Func<Task> toWait = async () =>
        {
            int retryCount = 0;
            bool shouldRetry = false;
            do
            {
                if (_cancellationToken != null)
                {
                    _cancellationToken.Dispose();
                    _cancellationToken = null;
                }
                _cancellationToken = new CancellationTokenSource();

                ServerSentEventReceiverResult connectionResult = await _start(_cancellationToken);
                // Any result other than Canceled, including ConnectionEstablished once start
                // returns, leads to another attempt.
                if (connectionResult != ServerSentEventReceiverResult.Canceled)
                {
                    bool wasConnectionEstablished = connectionResult == ServerSentEventReceiverResult.ConnectionEstablished;
                    (int timeout, int newRetryCount) = GetNextTimeout(wasConnectionEstablished, retryCount);
                    retryCount = newRetryCount;

                    if (timeout > 0)
                        await Task.Delay(timeout);

                    shouldRetry = true;
                }
                else
                    shouldRetry = false;

            } while (shouldRetry && _shouldBeRunning);
        };

        // Returns false while a loop is still running, so at most one loop runs per instance. The
        // lambda above runs only on the next line.
        if (_ongoingOperation != null && !_ongoingOperation.IsCompleted)
            return false;

        _ongoingOperation = toWait();
        return true;
    }

    public async Task StopAsync()
    {
        _shouldBeRunning = false;
        Cancel();
        // Task.Delay above takes no token. If the loop is between attempts, this await lasts until
        // the delay ends (at most 4000 ms), and the loop then exits on the cleared flag.
        if (_ongoingOperation != null)
            await _ongoingOperation;
    }

    public async Task<bool> RestartAsync()
    {
        await StopAsync();
        return Start();
    }

    private void Cancel()
    {
        _shouldBeRunning = false;
        _cancellationToken?.Cancel();
        _cancellationToken?.Dispose();
        _cancellationToken = null;
    }

    /// <summary>
    /// A success resets the count; a failure increments it. Example: three failures in a row give
    /// delays of 500, 1000 and 2000 ms, and a success then gives 0.
    /// </summary>
    private (int timeout, int newRetryCount) GetNextTimeout(bool connexionWasEstablished, int retryCount)
    {
        if (connexionWasEstablished)
            retryCount = 0;
        else
            retryCount++;

        return (GetTimeout(retryCount), retryCount);
    }

    /// <summary>
    /// Indexes past the end are clamped to the last entry, so the fifth and later consecutive
    /// failures all wait 4000 ms.
    /// </summary>
    private int GetTimeout(int index)
    {
        int adjustedIndex = index;
        if (index >= ExponentialBackoffMS.Length)
            adjustedIndex = ExponentialBackoffMS.Length - 1;

        return ExponentialBackoffMS[adjustedIndex];
    }
}
