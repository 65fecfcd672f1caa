/*
 * Single-consumer background queue: Add writes items to an unbounded channel, and a task started
 * in the constructor processes them one at a time in arrival order. When processing throws, the
 * error callback decides whether to go on, and returning false cancels the reader. DisposeAsync
 * completes the writer, optionally drops pending items, and waits for the worker to finish.
 */
using System.Threading.Channels;

namespace Lantedor.Mobile.Sipelia.Helpers;

internal class ProcessingQueue<TItem> : IAsyncDisposable
{
    private readonly Channel<TItem> _itemQueue =
        Channel.CreateUnbounded<TItem>();

    private readonly CancellationTokenSource _readerCancellationTokenSource = new();
    private readonly Task _task;

    public bool IgnoreRemainingItemsOnDispose { get; init; }

    public ProcessingQueue(
        Func<TItem, Task> processItem,
        Func<Exception, Task<bool>> processError)
    {
        _task = Task.Run(async () =>
        {
            await foreach (var item in _itemQueue.Reader.ReadAllAsync(_readerCancellationTokenSource.Token))
            {
                // Skips any item read after cancellation was requested, whether that came from an
                // error callback or from dispose.
                if (!_readerCancellationTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        await processItem(item);
                    }
                    catch (Exception e)
                    {
                        if (!await processError(e))
                        {
                            // Processing requested to be stopped.
                            _readerCancellationTokenSource.Cancel();
                        }
                    }
                }
            }
        });
    }

    public void Add(TItem item)
    {
        // On an unbounded channel TryWrite fails only once the writer is completed, that is after
        // DisposeAsync has started.
        if (!_itemQueue.Writer.TryWrite(item))
        {
            throw new ObjectDisposedException(nameof(ProcessingQueue<TItem>));
        }
    }

    public async ValueTask DisposeAsync()
    {
        // TryComplete succeeds only on the first call, so a repeated dispose returns at once
        // without waiting or disposing again.
        if (_itemQueue.Writer.TryComplete())
        {
            if (IgnoreRemainingItemsOnDispose)
            {
                _readerCancellationTokenSource.Cancel();
            }

            try
            {
                await _task;
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                _readerCancellationTokenSource.Dispose();
            }
        }
    }
}
