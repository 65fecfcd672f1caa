using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Represents a TaskQueue to synchronize tasks.
    /// </summary>
    public class TaskQueue
    {
        /// <summary>
        /// The semaphore to ensure all tasks are synchronized with this queue.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Enqueues a task and awaits it in its turn, while enforcing synchronization when awaiting every other enqueued tasks.
        /// </summary>
        /// <typeparam name="T">The generic type of the task result.</typeparam>
        /// <param name="taskGenerator">The task generator.</param>
        /// <returns>The awaited task.</returns>
        public async Task<T> Enqueue<T>(Func<Task<T>> taskGenerator)
        {
            // A count of one lets only one generated task run at a time; entry order follows
            // SemaphoreSlim, which does not guarantee FIFO.
            await this.semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // The generator is called only after the slot is held, so the task it creates does
                // not start early.
                return await taskGenerator().ConfigureAwait(false);
            }
            finally
            {
                // Released in finally so a throwing generator or task does not block later callers
                // forever.
                this.semaphore.Release();
            }
        }

        /// <summary>
        /// Enqueues a task and awaits it in its turn, while enforcing synchronization when awaiting every other enqueued tasks.
        /// </summary>
        /// <param name="taskGenerator">The task generator.</param>
        /// <returns>The awaited task.</returns>
        public async Task Enqueue(Func<Task> taskGenerator)
        {
            await this.semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // Same single-slot rule as the generic overload.
                await taskGenerator().ConfigureAwait(false);
            }
            finally
            {
                this.semaphore.Release();
            }
        }
    }
}
