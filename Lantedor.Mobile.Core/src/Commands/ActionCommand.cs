/*
 * Synchronous commands without and with a typed parameter, both handing their runs to CommandBase,
 * which wraps each run with the count of running executions and the actions before and after it.
 * Calls through ICommand reach CanExecuteCore and ExecuteFromCommandInterface. The generic command
 * converts the object parameter first and ignores a parameter that can't be converted.
 */
namespace Lantedor.Mobile.Core.Commands
{
    /// <summary>
    /// <see cref="IActionCommand"/> made by the command builder.
    /// </summary>
    public sealed class ActionCommand : CommandBase, IActionCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>
        /// The base class checks that execute is not null and names the command after it; a null
        /// canExecute leaves only the overlap guard.
        /// </summary>
        internal ActionCommand(Action execute, Func<bool> canExecute, CommandOptions options)
            : base(execute, options)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute() => IsAvailable && (_canExecute?.Invoke() ?? true);

        /// <inheritdoc />
        public void Execute()
        {
            // A call made while the command can't execute returns without running and without an
            // error.
            if (CanExecute())
            {
                RunSynchronously(_execute);
            }
        }

        private protected override bool CanExecuteCore(object parameter) => CanExecute();

        private protected override void ExecuteFromCommandInterface(object parameter) => Execute();
    }

    /// <summary>
    /// <see cref="IActionCommand{T}"/> made by the command builder.
    /// </summary>
    public sealed class ActionCommand<T> : CommandBase, IActionCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        internal ActionCommand(Action<T> execute, Func<T, bool> canExecute, CommandOptions options)
            : base(execute, options)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute(T parameter) => IsAvailable && (_canExecute?.Invoke(parameter) ?? true);

        /// <inheritdoc />
        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                // The lambda captures the parameter so the base class can run the action without
                // arguments.
                RunSynchronously(() => _execute(parameter));
            }
        }

        /// <summary>
        /// A parameter that can't be converted reports false, so a control bound with it stays
        /// disabled.
        /// </summary>
        private protected override bool CanExecuteCore(object parameter) =>
            TryConvertParameter<T>(parameter, out var value) && CanExecute(value);

        private protected override void ExecuteFromCommandInterface(object parameter)
        {
            if (TryConvertParameter<T>(parameter, out var value))
            {
                Execute(value);
            }
        }
    }
}
