/*
 * Runs work on the UI thread through MAUI's dispatcher, or on the thread pool. The dispatcher is
 * looked up on each call; with none found, work runs inline on the caller. Invoke methods run
 * inline when already on the dispatcher's thread and post otherwise, while Queue posts whenever it
 * has a dispatcher. Every awaitable main-thread overload funnels into the Func<Task<T>> one, which
 * carries results, faults and cancellation back through its task.
 */
namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IThreadService"/> over MAUI's dispatcher. The main thread is the one of the
    /// application's dispatcher; where none is set yet (start-up, tests) work runs on the calling
    /// thread.
    /// </summary>
    public sealed class ThreadService : IThreadService
    {
        /// <summary>
        /// Evaluated on every access, so a later Application.Current is picked up; the
        /// application's dispatcher is preferred over the calling thread's.
        /// </summary>
        private static IDispatcher Dispatcher =>
            Microsoft.Maui.Controls.Application.Current?.Dispatcher ?? Microsoft.Maui.Dispatching.Dispatcher.GetForCurrentThread();

        /// <inheritdoc />
        public void InvokeOnMainThread(Action action)
        {
            var dispatcher = Dispatcher;
            // IsDispatchRequired false means the caller is already on the dispatcher's thread, so
            // the action runs at once.
            if (dispatcher is null || !dispatcher.IsDispatchRequired)
            {
                action();
                return;
            }

            dispatcher.Dispatch(action);
        }

        /// <inheritdoc />
        public void QueueOnMainThread(Action action)
        {
            // Posts even from the main thread, so the action runs after the current work rather
            // than inside it.
            var dispatcher = Dispatcher;
            if (dispatcher is null)
            {
                action();
                return;
            }

            dispatcher.Dispatch(action);
        }

        /// <inheritdoc />
        public Task InvokeOnMainThreadAsync(Action action) =>
            InvokeOnMainThreadAsync(() =>
            {
                // The dummy true lets this non-generic overload reuse the generic one.
                action();
                return true;
            });

        /// <inheritdoc />
        public Task InvokeOnMainThreadAsync(Func<Task> function) =>
            InvokeOnMainThreadAsync(async () =>
            {
                await function().ConfigureAwait(false);
                return true;
            });

        /// <inheritdoc />
        public Task<T> InvokeOnMainThreadAsync<T>(Func<T> function) =>
            InvokeOnMainThreadAsync(() => Task.FromResult(function()));

        /// <inheritdoc />
        public Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> function)
        {
            var dispatcher = Dispatcher;
            if (dispatcher is null || !dispatcher.IsDispatchRequired)
            {
                try
                {
                    // Synchronous exceptions are turned into a faulted task, so callers see
                    // failures the same way on both paths.
                    return function();
                }
                catch (Exception e)
                {
                    return Task.FromException<T>(e);
                }
            }

            // RunContinuationsAsynchronously keeps awaiters' continuations from running inside
            // TrySetResult on the UI thread.
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The async lambda is passed as a plain action, so its exceptions must be caught
            // inside it or the returned task would never complete.
            dispatcher.Dispatch(async () =>
            {
                try
                {
                    completion.TrySetResult(await function());
                }
                catch (OperationCanceledException)
                {
                    // A cancellation surfaces as a cancelled task rather than a faulted one.
                    completion.TrySetCanceled();
                }
                catch (Exception e)
                {
                    completion.TrySetException(e);
                }
            });
            return completion.Task;
        }

        /// <inheritdoc />
        public Task InvokeOnBackgroundThreadAsync(Action action) => Task.Run(action);

        /// <inheritdoc />
        public Task InvokeOnBackgroundThreadAsync(Func<Task> function) => Task.Run(function);

        /// <inheritdoc />
        public Task<T> InvokeOnBackgroundThreadAsync<T>(Func<Task<T>> function) => Task.Run(function);
    }
}
