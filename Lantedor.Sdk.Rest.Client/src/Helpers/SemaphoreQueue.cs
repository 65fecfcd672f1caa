using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// A queue that helps prioritize a series of waiting threads.
    /// </summary>
    public class SemaphoreQueue
    {
        /// <summary>
        /// The semaphore.
        /// </summary>
        private SemaphoreSlim semaphore;

        /// <summary>
        /// The wait queue.
        /// </summary>
        private ConcurrentQueue<TaskCompletionSource<bool>> queue = new ConcurrentQueue<TaskCompletionSource<bool>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SemaphoreQueue"/> class.
        /// </summary>
        /// <param name="initialCount">The initial count.</param>
        public SemaphoreQueue(int initialCount)
        {
            this.semaphore = new SemaphoreSlim(initialCount);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SemaphoreQueue"/> class.
        /// </summary>
        /// <param name="initialCount">The initial count.</param>
        /// <param name="maxCount">The maximum count.</param>
        public SemaphoreQueue(int initialCount, int maxCount)
        {
            this.semaphore = new SemaphoreSlim(initialCount, maxCount);
        }

        /// <summary>
        /// Waits for this instance's turn.
        /// </summary>
        public void Wait()
        {
            // Blocks the calling thread until this caller's turn arrives.
            this.WaitAsync().Wait();
        }

        /// <summary>
        /// Waits asynchronously for this instance's turn.
        /// </summary>
        /// <returns>The awaited task.</returns>
        public Task WaitAsync()
        {
            // Each caller gets its own completion source, queued in arrival order, so callers
            // proceed first in, first out whatever the order the semaphore grants slots.
            var myTaskCompletionSource = new TaskCompletionSource<bool>();

            this.queue.Enqueue(myTaskCompletionSource);

            // Each granted slot completes the oldest queued waiter, which need not be the waiter
            // that started this wait.
            this.semaphore.WaitAsync().ContinueWith(t =>
            {
                if (this.queue.TryDequeue(out var completionSource))
                {
                    // SetResult runs once per entry because each entry is dequeued exactly once.
                    completionSource.SetResult(true);
                }
            });

            return myTaskCompletionSource.Task;
        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            // Each Release must match one completed wait; with a maxCount, extra releases throw
            // SemaphoreFullException.
            this.semaphore.Release();
        }
    }
}
