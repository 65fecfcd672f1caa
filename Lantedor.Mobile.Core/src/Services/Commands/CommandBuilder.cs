/*
 * Builds view-model commands from one pending options object that the chained set-up calls fill
 * and each Build hands over. The pending options are created on the first set-up call and cleared
 * when a Build takes them. A Build with no prior set-up gets fresh defaults. The constructors'
 * keyboard, tracking and logging dependencies are copied into every options object. A lock guards
 * the pending options, but the set-up of two callers chaining at once would merge into one
 * command.
 */
using System.Linq.Expressions;
using Lantedor.Mobile.Core.Commands;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Services.Commands
{
    /// <inheritdoc />
    public sealed class CommandBuilder : ICommandBuilder
    {
        /// <summary>
        /// Guards _pending so Configure, TakeOptions and Dispose never see it half-changed.
        /// </summary>
        private readonly object _gate = new();
        private readonly ILogger<CommandBuilder> _logger;
        private readonly Action _hideKeyboard;
        private readonly Action<string> _trackExecution;
        /// <summary>
        /// Set-up collected since the last Build; null when nothing has been set up yet.
        /// </summary>
        private CommandOptions _pending;

        /// <summary>
        /// Leaves the hide-keyboard and tracking actions null, so every options object from this
        /// builder carries null for both.
        /// </summary>
        public CommandBuilder(ILogger<CommandBuilder> logger = null)
        {
            _logger = logger;
        }

        /// <summary>
        /// Supplies the actions NewOptions copies into every options object.
        /// </summary>
        internal CommandBuilder(Action hideKeyboard, Action<string> trackExecution, ILogger<CommandBuilder> logger)
        {
            _hideKeyboard = hideKeyboard;
            _trackExecution = trackExecution;
            _logger = logger;
        }

        /// <inheritdoc />
        public ICommandBuilder ThatObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            // Throwing before Configure means a null argument creates no pending options.
            ArgumentNullException.ThrowIfNull(propertyExpression);
            return Configure(options => options.ObservedProperties.Add(propertyExpression));
        }

        /// <inheritdoc />
        public ICommandBuilder WithName(string name) => Configure(options => options.Name = name);

        /// <inheritdoc />
        public ICommandBuilder ThatKeepsKeyboardVisibleWhenExecuted() => Configure(options => options.KeepKeyboardVisible = true);

        /// <inheritdoc />
        public ICommandBuilder ThatOmitsEventTracking() => Configure(options => options.OmitEventTracking = true);

        /// <inheritdoc />
        public ICommandBuilder ThatPreventsMultipleExecutions() => Configure(options => options.PreventMultipleExecutions = true);

        /// <inheritdoc />
        public ICommandBuilder WithPreExecutionAction(Action action)
        {
            ArgumentNullException.ThrowIfNull(action);
            return Configure(options => options.PreExecutionActions.Add(action));
        }

        /// <inheritdoc />
        public ICommandBuilder WithPostExecutionAction(Action action)
        {
            ArgumentNullException.ThrowIfNull(action);
            return Configure(options => options.PostExecutionActions.Add(action));
        }

        /// <inheritdoc />
        public IActionCommand Build(Action execute) => Build(execute, null);

        /// <inheritdoc />
        public IActionCommand Build(Action execute, Func<bool> canExecute) => new ActionCommand(execute, canExecute, TakeOptions());

        /// <inheritdoc />
        public IAsyncCommand Build(Func<Task> execute) => Build(execute, null);

        /// <inheritdoc />
        public IAsyncCommand Build(Func<Task> execute, Func<bool> canExecute) => new AsyncCommand(execute, canExecute, TakeOptions());

        /// <inheritdoc />
        public IActionCommand<T> Build<T>(Action<T> execute) => Build(execute, null);

        /// <inheritdoc />
        public IActionCommand<T> Build<T>(Action<T> execute, Func<T, bool> canExecute) => new ActionCommand<T>(execute, canExecute, TakeOptions());

        /// <inheritdoc />
        public IAsyncCommand<T> Build<T>(Func<T, Task> execute) => Build(execute, null);

        /// <inheritdoc />
        public IAsyncCommand<T> Build<T>(Func<T, Task> execute, Func<T, bool> canExecute) => new AsyncCommand<T>(execute, canExecute, TakeOptions());

        /// <summary>
        /// Drops the set-up not yet used by a Build.
        /// </summary>
        public void Dispose()
        {
            lock (_gate)
            {
                // The builder stays usable: the next set-up call starts a new pending object.
                _pending = null;
            }
        }

        /// <summary>
        /// For example, WithName("Save").ThatPreventsMultipleExecutions() creates the options on
        /// the first call, and the second sets a flag on the same object.
        /// </summary>
        private ICommandBuilder Configure(Action<CommandOptions> change)
        {
            lock (_gate)
            {
                _pending ??= NewOptions();
                change(_pending);
            }

            return this;
        }

        /// <summary>
        /// Each options object goes to exactly one command, because it is cleared here in the same
        /// locked step.
        /// </summary>
        private CommandOptions TakeOptions()
        {
            lock (_gate)
            {
                var options = _pending ?? NewOptions();
                _pending = null;
                return options;
            }
        }

        /// <summary>
        /// Called only under _gate, from Configure or TakeOptions.
        /// </summary>
        private CommandOptions NewOptions() => new()
        {
            HideKeyboard = _hideKeyboard,
            TrackExecution = _trackExecution,
            Logger = _logger,
        };
    }
}
