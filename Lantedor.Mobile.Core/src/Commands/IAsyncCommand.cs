using System.Windows.Input;

namespace Lantedor.Mobile.Core.Commands
{
    /// <summary>
    /// Command that runs an asynchronous function without parameter.
    /// </summary>
    public interface IAsyncCommand : ICommand
    {
        /// <summary>
        /// True while an execution started by this command has not finished.
        /// </summary>
        bool IsExecuting { get; }

        /// <summary>
        /// Runs the function when the command can execute; the task completes when it has finished
        /// and faults with its exception.
        /// </summary>
        Task ExecuteAsync();

        /// <summary>
        /// True when the command can run now.
        /// </summary>
        bool CanExecute();

        /// <summary>
        /// Tells the bound controls to query <see cref="CanExecute()"/> again.
        /// </summary>
        void RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Command that runs an asynchronous function with a parameter of type <typeparamref name="T"/>.
    /// </summary>
    public interface IAsyncCommand<T> : ICommand
    {
        /// <summary>
        /// True while an execution started by this command has not finished.
        /// </summary>
        bool IsExecuting { get; }

        /// <summary>
        /// Runs the function with <paramref name="parameter"/> when the command can execute.
        /// </summary>
        Task ExecuteAsync(T parameter);

        /// <summary>
        /// True when the command can run now with <paramref name="parameter"/>.
        /// </summary>
        bool CanExecute(T parameter);

        /// <summary>
        /// Tells the bound controls to query CanExecute again.
        /// </summary>
        void RaiseCanExecuteChanged();
    }
}
