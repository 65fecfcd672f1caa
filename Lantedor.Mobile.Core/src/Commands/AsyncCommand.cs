namespace Lantedor.Mobile.Core.Commands
{
    /// <summary>
    /// <see cref="IAsyncCommand"/> made by the command builder.
    /// </summary>
    public sealed class AsyncCommand : CommandBase, IAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        internal AsyncCommand(Func<Task> execute, Func<bool> canExecute, CommandOptions options)
            : base(execute, options)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute() => IsAvailable && (_canExecute?.Invoke() ?? true);

        /// <inheritdoc />
        public Task ExecuteAsync() => CanExecute() ? RunAsynchronously(_execute) : Task.CompletedTask;

        /// <summary>
        /// Starts an execution without waiting for it; a failure is logged.
        /// </summary>
        public void Execute() => RunDetached(ExecuteAsync);

        private protected override bool CanExecuteCore(object parameter) => CanExecute();

        private protected override void ExecuteFromCommandInterface(object parameter) => Execute();
    }

    /// <summary>
    /// <see cref="IAsyncCommand{T}"/> made by the command builder.
    /// </summary>
    public sealed class AsyncCommand<T> : CommandBase, IAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        internal AsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute, CommandOptions options)
            : base(execute, options)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute(T parameter) => IsAvailable && (_canExecute?.Invoke(parameter) ?? true);

        /// <inheritdoc />
        public Task ExecuteAsync(T parameter) => CanExecute(parameter) ? RunAsynchronously(() => _execute(parameter)) : Task.CompletedTask;

        /// <summary>
        /// Starts an execution with <paramref name="parameter"/> without waiting for it; a failure is logged.
        /// </summary>
        public void Execute(T parameter) => RunDetached(() => ExecuteAsync(parameter));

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
