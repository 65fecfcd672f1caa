using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Provides fire-and-forget execution.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Forget about a task (and its exceptions ;).
        /// </summary>
        /// <param name="task">The task.</param>
        public static void FireAndForget(this Task task)
        {
            // Used to "ignore" the fact that we are not awaiting the task (see https://blogs.msdn.microsoft.com/pfxteam/2012/04/13/should-i-expose-synchronous-wrappers-for-asynchronous-methods/)
        }

        /// <summary>
        /// Adds a continuation to a <see cref="Task"/> to handle only its exceptions.
        /// </summary>
        /// <param name="task">The task to add the continuation to</param>
        /// <param name="handler">The exception handler. The Exception parameter of the handler cannot be null.</param>
        /// <returns>A <see cref="Task"/> that will be completed after the given continuation.</returns>
        public static Task OnException(this Task task, Action<Exception> handler)
        {
            // NotOnRanToCompletion runs the handler only for faulted or cancelled tasks; the
            // continuation task itself is dropped and the original task is returned.
            task.ContinueWith(static (t, handler) =>
            {
                // A cancelled task carries no exception, so a new TaskCanceledException is passed
                // to keep the handler argument non-null.
                if (t.IsFaulted)
                    ((Action<Exception>)handler)(t.Exception.TryUnwrap());
                else
                    ((Action<Exception>)handler)(new TaskCanceledException());
            }, handler, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            return task;
        }

        /// <summary>
        /// Fast-track exception unwrapping for special cases while leveraging the standard continuation mechanism
        /// </summary>
        /// <param name="exception">Possibly aggregated exception encountered while performing async operation.</param>
        /// <param name="recursive">To specify if all inner exceptions will be evaluated recursively.</param>
        /// <returns>An Exception that's either error-specific or the original AggregateException.</returns>
        public static Exception TryUnwrap(this AggregateException exception, bool recursive = false)
        {
            // Only a single inner exception is unwrapped; with two or more, the AggregateException
            // is returned as is so no error is lost. A null input returns null.
            if (exception?.InnerExceptions != null && exception.InnerExceptions.Count == 1)
            {
                // Exception is dereferenced diring continuation because the compiler
                // is not able to establish a contextual dependency between task states and exception objects itself
                Exception exceptionOfIterest = exception.InnerException;
                // Without recursion, an AggregateException nested inside stays wrapped.
                if (recursive)
                {
                    if (exceptionOfIterest is AggregateException aggregateException)
                    {
                        var unwrappedException = aggregateException.TryUnwrap(recursive: true);
                        if (unwrappedException != null)
                        {
                            exceptionOfIterest = unwrappedException;
                        }
                    }
                }

                return exceptionOfIterest;
            }

            return exception;
        }

        /// <summary>
        /// Wraps a task with a timeout.
        /// </summary>
        /// <param name="task">The task to wrap.</param>
        /// <param name="millisecondsDelay">The timeout delay in milliseconds.</param>
        /// <returns>The awaited task.</returns>
        public static async Task WithTimeout(this Task task, int millisecondsDelay)
        {
            // Disposing the source after the wait ends its timer, so a finished task leaves no
            // pending timeout behind.
            using (var cts = new CancellationTokenSource(millisecondsDelay))
            {
                await task.WithCancellation(cts.Token);
            }
        }

        /// <summary>
        /// Wraps a task with a timeout.
        /// </summary>
        /// <typeparam name="T">The type of the task.</typeparam>
        /// <param name="task">The task to wrap.</param>
        /// <param name="millisecondsDelay">The timeout delay in milliseconds.</param>
        /// <returns>The awaited task.</returns>
        public static async Task<T> WithTimeout<T>(this Task<T> task, int millisecondsDelay)
        {
            using (var cts = new CancellationTokenSource(millisecondsDelay))
            {
                return await task.WithCancellation(cts.Token);
            }
        }

        /// <summary>
        /// Wraps a task with a cancellation.
        /// </summary>
        /// <param name="task">The task to wrap.</param>
        /// <param name="cancellationToken">The the cancellation token.</param>
        /// <returns>The awaited task.</returns>
        public static async Task WithCancellation(this Task task, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            // The registration completes tcs on cancellation; disposing it afterwards stops a
            // later cancel from touching tcs.
            using (var registration = cancellationToken.Register(s => ((TaskCompletionSource<bool>)s).TrySetResult(true), tcs))
            {
                // When the token wins, the original task keeps running unobserved; only the wait
                // is abandoned.
                if (task != await Task.WhenAny(task, tcs.Task))
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }

            // Awaiting again rethrows the task's own exception or cancellation, which WhenAny does
            // not surface.
            await task;
        }

        /// <summary>
        /// Wraps a task with a cancellation.
        /// </summary>
        /// <typeparam name="T">The type of the task.</typeparam>
        /// <param name="task">The task to wrap.</param>
        /// <param name="cancellationToken">The the cancellation token.</param>
        /// <returns>The awaited task.</returns>
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            using (var registration = cancellationToken.Register(s => ((TaskCompletionSource<bool>)s).TrySetResult(true), tcs))
            {
                // Same race as the non-generic overload: a cancelled token throws without stopping
                // the wrapped task.
                if (task != await Task.WhenAny(task, tcs.Task))
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }

            // Yields the real result or rethrows the task's own failure.
            return await task;
        }

        /// <summary>
        /// Ignore the task result.
        /// </summary>
        /// <param name="task">The task.</param>
        public static void IgnoreResult(this Task task)
        {
        }

        /// <summary>
        /// Ensures that the task will throw an exception.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>The awaited task that will crash.</returns>
        public static async Task ShouldThrowException(this Task task)
        {
            var success = false;

            try
            {
                await task;
                // Set only after a clean await, so any exception, including cancellation, leaves
                // it false.
                success = true;
            }
            catch (Exception)
            {
            }

            if (success)
            {
                // Thrown outside the try so the empty catch cannot swallow it.
                throw new Exception("The task didn't generate an exception");
            }
        }

        /// <summary>
        /// Ensures that the task will throw an exception.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>The awaited task that will crash.</returns>
        public static async Task<IRestResponse> EnsureFailResponseAsync(this Task<IRestResponse> task)
        {
            IRestResponse response = null;
            try
            {
                response = await task;
            }
            catch (Exception)
            {
            }

            // Only 200 and 201 count as success; any other status is accepted as a failure.
            if (response != null && (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == System.Net.HttpStatusCode.Created))
            {
                throw new Exception("Should have failed");
            }

            // Null when the task itself threw, because response is never assigned.
            return response;
        }

        public static async Task<IRestResponse> EnsureSuccessResponseAsync(this Task<IRestResponse> task)
        {
            var response = await task;
            // Any status other than 200 or 201 throws; exceptions from the task itself propagate
            // unchanged.
            if (response.StatusCode != System.Net.HttpStatusCode.OK && response.StatusCode != System.Net.HttpStatusCode.Created)
            {
                throw new Exception("Should have succeeded");
            }

            return response;
        }
    }
}
