/*
 * Provides an awaitable manual-reset signal: once Set, every current and later waiter completes
 * until Reset. The state is one TaskCompletionSource whose task all waiters share. Set completes
 * it and Reset swaps in a fresh one, both under a private lock.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class AsyncManualResetEvent
    {
        private readonly object _mutex;
        private volatile TaskCompletionSource<object> _tcs;

        public AsyncManualResetEvent() : this(false)
        {
        }

        public AsyncManualResetEvent(bool set)
        {
            _mutex = new object();
            // Continuations run asynchronously, so waiters resumed by Set do not run inline on the
            // setting thread while it holds the lock.
            _tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (set) _tcs.TrySetResult(null);
        }

        public bool IsSet
        {
            get
            {
                lock (_mutex)
                {
                    return _tcs.Task.IsCompleted;
                }
            }
        }

        public Task WaitAsync()
        {
            lock (_mutex)
            {
                return _tcs.Task;
            }
        }

        public async Task WaitAsync(CancellationToken cancellationToken)
        {
            var waitTask = WaitAsync();

            if (waitTask.IsCompleted)
            {
                return;
            }

            try
            {
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    // Races the shared task against an endless delay tied to a linked token, so
                    // cancellation just ends the wait without throwing. Cancelling the linked
                    // source afterwards stops the delay when the signal won.
                    var cancelTask = Task.Delay(-1, cts.Token);

                    await Task.WhenAny(waitTask, cancelTask);
                    cts.Cancel();
                }
            }
            catch
            {
                // ignored
            }
        }

        public void Wait()
        {
            WaitAsync().GetAwaiter().GetResult();
        }

        public void Set()
        {
            lock (_mutex)
            {
                _tcs.TrySetResult(null);
            }
        }

        public void Reset()
        {
            lock (_mutex)
            {
                // Only a completed task is replaced, so tasks already handed out while the event
                // is unset stay pending and still complete on the next Set.
                if (_tcs.Task.IsCompleted)
                    _tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
        }
    }
}
