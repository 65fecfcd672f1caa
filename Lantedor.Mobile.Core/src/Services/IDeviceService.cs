namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Posts work to the UI (main) thread.
    /// </summary>
    public interface IDeviceService
    {
        /// <summary>
        /// Posts the action to the main thread without waiting for it.
        /// </summary>
        void BeginInvokeOnMainThread(Action action);

        /// <summary>
        /// Runs the function on the main thread and returns its result.
        /// </summary>
        Task<T> BeginInvokeOnMainThreadAsync<T>(Func<Task<T>> function);
    }
}
