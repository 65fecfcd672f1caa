/*
 * Runs video client tasks one at a time through a single-slot semaphore, and stops running them
 * once disposed. ExecuteAsync waits for the slot using a token that Dispose cancels, runs the
 * delegate, and then releases the slot. Cancellation is swallowed. Other failures are logged and
 * passed to VideoClientTaskExceptionThrown, unless disposal has already happened, in which case
 * they are only logged at debug level.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.Mobile.Client.Extensions;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Mobile.Video.VideoClientImplementations;

internal sealed class VideoClientTaskSynchronizer : IVideoClientTaskSynchronizer
{
    /// <summary>
    /// Raised with the exception a task threw; it is not raised for cancellation or after disposal.
    /// </summary>
    public event EventHandler<Exception> VideoClientTaskExceptionThrown;

    // Cancelled on dispose
    private  CancellationTokenSource _videoClientTasksCancellationTokenSource = new();

    // Token of _videoClientTasksCancellationTokenSource for easier access
    private readonly CancellationToken _cancellationToken;

    // Designed to wait asynchronously until the Video Client Task is not being processed by anyone
    private SemaphoreSlim _videoClientTasksMutex = new(1, 1);

    private readonly ILogger _logger;

    private bool _disposed;

    public VideoClientTaskSynchronizer(ILogger<VideoClientTaskSynchronizer> logger)
    {
        _logger = logger;

        _cancellationToken = _videoClientTasksCancellationTokenSource.Token;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public async Task ExecuteAsync(Func<Task> videoClientTask)
    {
        // A cancelled token means Dispose has run, so the call returns without waiting or running
        // the task.
        if (_cancellationToken.IsCancellationRequested)
        {
            return;
        }

        string? taskName = null;
        try
        {
            // Captured before the wait so the log entries can name the delegate's method even if
            // the wait throws.
            taskName = videoClientTask?.Method?.Name;

            await _videoClientTasksMutex.WaitAsync(_cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // Checked again because Dispose may have run during the wait; a null delegate still
            // takes and releases the slot.
            if (videoClientTask is not null && !_cancellationToken.IsCancellationRequested)
            {
                await videoClientTask().ConfigureAwait(continueOnCapturedContext: false);
            }
        }
        catch (OperationCanceledException)
        {
            // Do nothing, expected exception
        }
        catch (Exception exc)
        {
            if (_disposed)
            {
                _logger.LogDebug(exc, "Disposed while executing Camera command with name : {CommandName}", taskName);
                return;
            }

            _logger.LogError(exc, "Exception while executing Camera command with name : {CommandName}", taskName);
            VideoClientTaskExceptionThrown?.Invoke(this, exc);
        }
        finally
        {
            // After disposal the semaphore is null, so the release is skipped.
            if (!_disposed && _videoClientTasksMutex?.CurrentCount == 0)
            {
                _videoClientTasksMutex.Release();
            }
        }
    }

    private void Dispose(bool isDisposing)
    {
        // Set first so that tasks still running see the disposal in their catch and finally
        // blocks.
        _disposed = true;

        if (isDisposing)
        {
            _videoClientTasksCancellationTokenSource?.Cancel();
            _videoClientTasksCancellationTokenSource?.Dispose();
            _videoClientTasksCancellationTokenSource = null;

            // Frees the slot if a task holds it, before the semaphore is disposed.
            if (_videoClientTasksMutex?.CurrentCount == 0)
            {
                _videoClientTasksMutex?.Release();
            }
            _videoClientTasksMutex?.Dispose();
            _videoClientTasksMutex = null;
        }
    }
}
