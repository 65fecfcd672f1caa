namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Bindable view of a task: <see cref="Result"/> holds the default value until the task
    /// completes, then its result (it stays the default value when the task fails or is cancelled).
    /// </summary>
    public class BindableTask<T> : Bindable
    {
        private T _result;

        public BindableTask(Task<T> task, T defaultValue)
        {
            Task = task ?? throw new ArgumentNullException(nameof(task));
            _result = defaultValue;
            if (task.IsCompletedSuccessfully)
            {
                _result = task.Result;
            }
            else
            {
                _ = WatchAsync(task);
            }
        }

        /// <summary>
        /// The task being watched.
        /// </summary>
        public Task<T> Task { get; }

        /// <summary>
        /// The task's result once it completed, the default value before.
        /// </summary>
        public T Result
        {
            get => _result;
            private set => SetProperty(ref _result, value);
        }

        /// <summary>
        /// True once the task has completed, whatever its outcome.
        /// </summary>
        public bool IsCompleted => Task.IsCompleted;

        private async Task WatchAsync(Task<T> task)
        {
            try
            {
                var result = await task.ConfigureAwait(false);
                MainThread(() => Result = result);
            }
            catch (Exception)
            {
                // A failed or cancelled task leaves the default value shown.
            }
            finally
            {
                MainThread(() => RaisePropertyChanged(nameof(IsCompleted)));
            }
        }

        private static void MainThread(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && dispatcher.IsDispatchRequired)
            {
                dispatcher.Dispatch(action);
            }
            else
            {
                action();
            }
        }
    }
}
