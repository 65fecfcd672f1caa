/*
 * Runs submitted work one item at a time, in the order it was submitted. Every Enqueue overload
 * wraps its delegate into a function that returns Task<T>. A QueueItem pairs that function with a
 * TaskCompletionSource and is posted to an ActionBlock, which with default options runs one item
 * at a time. The caller awaits the returned task, which ends with the result, with the delegate's
 * exception, or canceled. Dispose cancels the shared token before completing the block, so items
 * still buffered skip their work and their tasks end canceled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Lantedor.Client.DataFlow;

public sealed class FIFOQueue : IFIFOQueue
{
    private readonly ActionBlock<IExecuteItem> _queue;
    private readonly CancellationToken _cancellationToken;
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    public FIFOQueue()
    {
        _cancellationToken = _cancellationTokenSource.Token;
        _queue = new ActionBlock<IExecuteItem>(async queueItem =>
        {
            await queueItem.Execute(_cancellationToken);
        });
    }

    public Task<T> Enqueue<T>(Func<Task<T>> functionWithTaskResult)
    {
        if (_cancellationToken.IsCancellationRequested)
            return Task.FromCanceled<T>(_cancellationToken);

        var queueItem = new QueueItem<T>(functionWithTaskResult);
        // Post fails once the block has been completed; disposing the item then cancels its task
        // instead of leaving it pending forever.
        if (!_queue.Post(queueItem))
        {
            queueItem.Dispose();
        }

        return queueItem.Task;
    }

    public Task Enqueue(Func<Task> functionWithTask)
    {
        return Enqueue<bool>(async () =>
        {
            await functionWithTask();
            return true;
        });
    }

    public Task<T> Enqueue<T>(Func<T> functionWithResult)
    {
        return Enqueue(() => Task.FromResult(functionWithResult()));
    }

    public Task Enqueue(Action actionToExecute)
    {
        return Enqueue(() =>
        {
            actionToExecute();
            return Task.FromResult(true);
        });
    }

    public void Dispose()
    {
        // Cancelling before Complete makes items still buffered in the block skip their work when
        // they run.
        _cancellationTokenSource.Cancel();
        _queue.Complete();
        _cancellationTokenSource.Dispose();
        GC.SuppressFinalize(this);
    }

    private sealed class QueueItem<TQueueReturn> : IExecuteItem, IDisposable
    {
        private readonly TaskCompletionSource<TQueueReturn> _taskCompletionSource = new();
        private Func<Task<TQueueReturn>>? _jobFunction;
        private bool _isDisposed;

        public Task<TQueueReturn> Task => _taskCompletionSource.Task;

        public QueueItem(Func<Task<TQueueReturn>> jobFunction)
        {
            _jobFunction = jobFunction;
        }

        public async Task Execute(CancellationToken cancellationToken)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested || _isDisposed)
                    return;

                var result = await _jobFunction!();

                // A result that arrives after the queue was disposed is dropped; the finally block
                // then cancels the task instead.
                if (cancellationToken.IsCancellationRequested || _isDisposed)
                    return;

                _taskCompletionSource.TrySetResult(result);
            }
            catch (TaskCanceledException)
            {
                // Swallow
            }
            catch (Exception e)
            {
                // Any other exception faults the caller's task; a TaskCanceledException falls
                // through to Dispose and ends the task canceled.
                _taskCompletionSource.TrySetException(e);
            }
            finally
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            if (_isDisposed == false)
            {
                _isDisposed = true;
                // Has no effect if a result or an exception was already set; otherwise the caller
                // sees a canceled task.
                _taskCompletionSource.TrySetCanceled();
                _jobFunction = null;
            }

            GC.SuppressFinalize(this);
        }
    }

    private interface IExecuteItem
    {
        Task Execute(CancellationToken cancellationToken);
    }
}
