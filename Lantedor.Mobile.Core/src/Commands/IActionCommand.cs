using System.Windows.Input;

namespace Lantedor.Mobile.Core.Commands
{
    /// <summary>
    /// Command that runs a synchronous action without parameter.
    /// </summary>
    public interface IActionCommand : ICommand
    {
        /// <summary>
        /// Runs the action when the command can execute.
        /// </summary>
        void Execute();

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
    /// Command that runs a synchronous action with a parameter of type <typeparamref name="T"/>.
    /// </summary>
    public interface IActionCommand<T> : ICommand
    {
        /// <summary>
        /// Runs the action with <paramref name="parameter"/> when the command can execute.
        /// </summary>
        void Execute(T parameter);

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
