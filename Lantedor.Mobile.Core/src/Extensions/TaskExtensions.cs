

namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Helpers to start, guard and wait for tasks.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets the task run without waiting for it. Its failure is not observed here: chain
        /// <see cref="OnException{TTask}"/> before to handle it.
        /// </summary>
        public static void FireAndForget<TTask>(this TTask task) where TTask : Task
        {
            task?.ContinueWith(static t => _ = t.Exception, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        /// <summary>
        /// Calls <paramref name="handler"/> with the exception of the task when it fails, or with a
        /// <see cref="TaskCanceledException"/> when it is cancelled; returns the task itself.
        /// </summary>
        public static TTask OnException<TTask>(this TTask task, Action<Exception> handler) where TTask : Task
        {
            task.ContinueWith(
                (t, state) => ((Action<Exception>)state)(t.IsFaulted ? t.Exception.TryUnwrap() : new TaskCanceledException(t)),
                handler,
                CancellationToken.None,
                TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
            return task;
        }

        /// <summary>
        /// Calls <paramref name="action"/> once the task has finished, whatever its outcome;
        /// returns a task that completes after it.
        /// </summary>
        public static Task OnCompletion<TTask>(this TTask task, Action action) where TTask : Task =>
            task.ContinueWith(_ => action(), CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);

        /// <summary>
        /// Returns the single exception inside <paramref name="exception"/> (recursively through
        /// nested aggregates when <paramref name="recursive"/>), or the aggregate itself when it holds
        /// several.
        /// </summary>
        public static Exception TryUnwrap<TException>(this TException exception, bool recursive = false) where TException : AggregateException
        {
            if (exception?.InnerExceptions is not { Count: 1 })
            {
                return exception;
            }

            var inner = exception.InnerException;
            return recursive && inner is AggregateException nested ? nested.TryUnwrap(true) : inner;
        }

        /// <summary>
        /// Waits for the task, or throws <see cref="OperationCanceledException"/> as soon as
        /// <paramref name="cancellationToken"/> is cancelled (the task itself goes on).
        /// </summary>
        public static Task WithCancellation<TTask>(this TTask task, CancellationToken cancellationToken) where TTask : Task =>
            task.WaitAsync(cancellationToken);

        /// <summary>
        /// Waits for the task's result, or throws <see cref="OperationCanceledException"/> as soon as
        /// <paramref name="cancellationToken"/> is cancelled (the task itself goes on).
        /// </summary>
        public static Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken) =>
            task.WaitAsync(cancellationToken);

        /// <summary>
        /// Waits for the task's result for at most <paramref name="timeout"/>, then throws
        /// <see cref="TimeoutException"/>.
        /// </summary>
        public static Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan timeout) => task.WaitAsync(timeout);

        /// <summary>
        /// Waits for the task for at most <paramref name="timeout"/>, then throws <see cref="TimeoutException"/>.
        /// </summary>
        public static Task TimeoutAfter(this Task task, TimeSpan timeout) => task.WaitAsync(timeout);

        /// <summary>
        /// Completes when <paramref name="cancellationToken"/> is cancelled, checking it every
        /// <paramref name="pollingIntervalInMs"/> ms.
        /// </summary>
        public static async Task WaitForCancellationAsync(this CancellationToken cancellationToken, int pollingIntervalInMs)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(pollingIntervalInMs).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs <paramref name="function"/> on a thread of its own, outside the thread pool, so
        /// blocking work inside it cannot starve the pool; the task completes with its result.
        /// </summary>
        public static Task<T> RunOnSingleThread<T>(Func<Task<T>> function)
        {
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            var thread = new Thread(() =>
            {
                try
                {
                    var result = function().GetAwaiter().GetResult();
                    completion.TrySetResult(result);
                }
                catch (OperationCanceledException exception)
                {
                    completion.TrySetCanceled(exception.CancellationToken);
                }
                catch (Exception exception)
                {
                    completion.TrySetException(exception);
                }
            })
            {
                IsBackground = true,
                Name = "SingleThreadRun",
            };
            thread.Start();
            return completion.Task;
        }

        /// <summary>
        /// Waits for all <paramref name="tasks"/>, or stops waiting when
        /// <paramref name="cancellationToken"/> is cancelled; returns true when cancelled. A failure
        /// of a task is thrown.
        /// </summary>
        public static async Task<bool> AwaitOrCancelAsync(this IEnumerable<Task> tasks, CancellationToken cancellationToken)
        {
            var all = Task.WhenAll(tasks);
            if (!cancellationToken.CanBeCanceled)
            {
                await all.ConfigureAwait(false);
                return false;
            }

            var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            await using (cancellationToken.Register(() => cancelled.TrySetResult(true)))
            {
                if (await Task.WhenAny(all, cancelled.Task).ConfigureAwait(false) != all)
                {
                    all.FireAndForget();
                    return true;
                }
            }

            await all.ConfigureAwait(false);
            return false;
        }

        /// <summary>
        /// Starts <paramref name="run"/> for each item and waits for all of them, or stops waiting
        /// when <paramref name="cancellationToken"/> is cancelled; returns true when cancelled.
        /// </summary>
        public static Task<bool> AwaitOrCancelAsync<T>(this IEnumerable<T> items, Func<T, Task> run, CancellationToken cancellationToken = default) =>
            items.Select(run).ToList().AwaitOrCancelAsync(cancellationToken);

        /// <summary>
        /// Starts <paramref name="run"/> for each item and returns the results in the items' order;
        /// when <paramref name="cancellationToken"/> is cancelled first, returns the results of the
        /// runs finished by then.
        /// </summary>
        public static async Task<IEnumerable<TResult>> AwaitOrCancelAsync<T, TResult>(this IEnumerable<T> items, Func<T, Task<TResult>> run, CancellationToken cancellationToken = default)
        {
            var tasks = items.Select(run).ToList();
            await tasks.AwaitOrCancelAsync(cancellationToken).ConfigureAwait(false);
            return tasks.Where(task => task.IsCompletedSuccessfully).Select(task => task.Result).ToList();
        }

        /// <summary>
        /// Runs <paramref name="run"/> for all items at the same time and waits for all of them.
        /// </summary>
        public static Task AsyncParallelForEach<T>(this IEnumerable<T> items, Func<T, Task> run) =>
            Task.WhenAll(items.Select(run).ToList());

    }
}
