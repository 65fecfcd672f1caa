namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Runs work on the UI (main) thread or on a background thread.
    /// </summary>
    public interface IThreadService
    {
        /// <summary>
        /// Runs the action on the main thread: at once when already on it, otherwise posted to it.
        /// </summary>
        void InvokeOnMainThread(Action action);

        /// <summary>
        /// Always posts the action to the main thread's queue, even when called from it, so it runs
        /// after the current work.
        /// </summary>
        void QueueOnMainThread(Action action);

        /// <summary>
        /// Runs the action on the main thread; the task completes when it has run, or faults with
        /// its exception.
        /// </summary>
        Task InvokeOnMainThreadAsync(Action action);

        /// <summary>
        /// Runs the asynchronous function on the main thread; the task completes with it.
        /// </summary>
        Task InvokeOnMainThreadAsync(Func<Task> function);

        /// <summary>
        /// Runs the function on the main thread and returns its result.
        /// </summary>
        Task<T> InvokeOnMainThreadAsync<T>(Func<T> function);

        /// <summary>
        /// Runs the asynchronous function on the main thread and returns its result.
        /// </summary>
        Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> function);

        /// <summary>
        /// Runs the action on a thread-pool thread.
        /// </summary>
        Task InvokeOnBackgroundThreadAsync(Action action);

        /// <summary>
        /// Runs the asynchronous function on a thread-pool thread.
        /// </summary>
        Task InvokeOnBackgroundThreadAsync(Func<Task> function);

        /// <summary>
        /// Runs the asynchronous function on a thread-pool thread and gives its result.
        /// </summary>
        Task<T> InvokeOnBackgroundThreadAsync<T>(Func<Task<T>> function);
    }
}
