/*
 * Provides an awaitable auto-reset signal: each Set releases at most one pending waiter, in
 * arrival order, or, if nobody is waiting, stores one signal that the next WaitAsync consumes at
 * once. Waiters are queued TaskCompletionSource instances. The stored flag is read and written
 * only under the lock on that queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class AsyncAutoResetEvent
    {
        /// <summary>
        /// A shared, already-completed task is handed back when a stored signal is consumed, so no
        /// new task is allocated.
        /// </summary>
        private static readonly Task s_completed =
            Task.FromResult(true);

        private readonly Queue<TaskCompletionSource<bool>> m_waits =
            new Queue<TaskCompletionSource<bool>>();

        private bool m_signaled;

        public Task WaitAsync()
        {
            lock (m_waits)
            {
                if (m_signaled)
                {
                    m_signaled = false;
                    return s_completed;
                }

                var tcs = new TaskCompletionSource<bool>();
                m_waits.Enqueue(tcs);
                return tcs.Task;
            }
        }

        public async Task WaitAsync(CancellationToken cancellationToken)
        {
            TaskCompletionSource<bool> tcs = null;

            lock (m_waits)
            {
                if (m_signaled)
                {
                    m_signaled = false;
                    return;
                }
                tcs = new TaskCompletionSource<bool>();
                m_waits.Enqueue(tcs);
            }


            // If the token fires, the waiter's task is cancelled but stays in the queue.
            using (cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken)))
            {
                // Awaiting the ContinueWith wrapper ends the wait normally on cancellation instead
                // of throwing.
                await tcs.Task.ContinueWith(t => t);
            }
        }

        public void Set()
        {
            TaskCompletionSource<bool> toRelease = null;
            lock (m_waits)
            {
                while (m_waits.Count > 0)
                {
                    toRelease = m_waits.Dequeue();
                    // This fails for waiters that were already cancelled, so the loop moves on to
                    // the next one rather than losing the signal.
                    if (toRelease.TrySetResult(true))
                    {
                        return;
                    }
                }

                // Repeated Sets with nobody waiting collapse into one stored signal.
                if (!m_signaled)
                    m_signaled = true;
            }
        }
    }
}
