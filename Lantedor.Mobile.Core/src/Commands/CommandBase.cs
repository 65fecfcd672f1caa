/*
 * Shared machinery of the builder-made commands. The constructor resolves options, name and
 * dispatcher, and makes each observed property raise CanExecuteChanged. Every run passes through
 * BeginExecution and EndExecution. These count unfinished runs, raise CanExecuteChanged when
 * overlapping runs are prevented, hide the keyboard, track the run, and call the pre- and
 * post-execution actions. Subclasses test IsAvailable in their CanExecute, so with
 * PreventMultipleExecutions a second run is refused while the count is above zero.
 */
using System.Diagnostics;
using System.Windows.Input;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Commands
{
    /// <summary>
    /// Common part of the commands made by the command builder: can-execute, the observed
    /// properties, the actions run around each execution and the guard against overlapping runs.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        private readonly CommandOptions _options;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// The observers are kept in this list for as long as the command exists and are never
        /// removed.
        /// </summary>
        private readonly List<PropertyObserver> _observers = new();
        private readonly string _name;
        /// <summary>
        /// Changed only with Interlocked and read with Volatile, since runs may end on other
        /// threads.
        /// </summary>
        private int _runningExecutions;

        private protected CommandBase(Delegate execute, CommandOptions options)
        {
            ArgumentNullException.ThrowIfNull(execute);
            _options = options ?? CommandOptions.Default;
            // For execute bound to a method Save declared in LoginViewModel, the name is
            // "LoginViewModel.Save".
            _name = _options.Name ?? $"{execute.Method.DeclaringType?.Name}.{execute.Method.Name}";
            // Captured once, on the constructing thread; null when the lookup fails.
            _dispatcher = GetDispatcher();
            foreach (var propertyExpression in _options.ObservedProperties)
            {
                _observers.Add(PropertyObserver.Observe(propertyExpression, RaiseCanExecuteChanged));
            }
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// True while an execution of this command has not finished.
        /// </summary>
        public bool IsExecuting => Volatile.Read(ref _runningExecutions) > 0;

        /// <summary>
        /// Tells the bound controls to query CanExecute again; raised on the UI thread.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // When no dispatcher was captured, the app's dispatcher is looked up at raise time.
            var dispatcher = _dispatcher ?? Application.Current?.Dispatcher;
            if (dispatcher != null && dispatcher.IsDispatchRequired)
            {
                // Dispatch queues the raise, so handlers may run after this method has returned.
                dispatcher.Dispatch(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
            }
            else
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Explicit implementation keeps the object-parameter members off the public surface and
        /// routes them to the subclass.
        /// </summary>
        bool ICommand.CanExecute(object parameter) => CanExecuteCore(parameter);

        void ICommand.Execute(object parameter) => ExecuteFromCommandInterface(parameter);

        private protected abstract bool CanExecuteCore(object parameter);

        private protected abstract void ExecuteFromCommandInterface(object parameter);

        /// <summary>
        /// False while a run is in progress and the command must not overlap runs.
        /// </summary>
        private protected bool IsAvailable => !_options.PreventMultipleExecutions || !IsExecuting;

        private protected void RunSynchronously(Action body)
        {
            BeginExecution();
            try
            {
                // EndExecution follows in finally, so a throwing body still lowers the count.
                body();
            }
            finally
            {
                EndExecution();
            }
        }

        private protected async Task RunAsynchronously(Func<Task> body)
        {
            BeginExecution();
            try
            {
                // Awaited without ConfigureAwait, so EndExecution and the post-execution actions
                // resume on the captured context when there is one.
                await body();
            }
            finally
            {
                EndExecution();
            }
        }

        /// <summary>
        /// Runs an asynchronous execution started through <see cref="ICommand.Execute"/>, where no
        /// caller awaits it: a failure is logged instead of being lost or ending the app.
        /// </summary>
        private protected async void RunDetached(Func<Task> execution)
        {
            // Being async void, this method must catch everything here, because an escaping
            // exception would have no awaiting caller.
            try
            {
                await execution();
            }
            catch (Exception exception)
            {
                if (_options.Logger != null)
                {
                    _options.Logger.LogError(exception, "Command {Command} failed", _name);
                }
                else
                {
                    Debug.WriteLine($"Command {_name} failed: {exception}");
                }
            }
        }

        /// <summary>
        /// Converts a parameter received through <see cref="ICommand"/> to the command's parameter type.
        /// </summary>
        private protected static bool TryConvertParameter<T>(object parameter, out T value)
        {
            // An exact type match comes first; null succeeds only when T accepts null, as for
            // string or int?.
            switch (parameter)
            {
                case T typed:
                    value = typed;
                    return true;
                case null:
                    value = default;
                    return default(T) == null;
            }

            // For int? the conversion targets int.
            var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (targetType.IsEnum && parameter is string text)
                {
                    // Names are matched ignoring case, so "red" becomes Red.
                    value = (T)Enum.Parse(targetType, text, true);
                    return true;
                }

                if (parameter is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType))
                {
                    // Invariant culture makes "3.5" convert to 3.5 whatever the device's language.
                    value = (T)Convert.ChangeType(parameter, targetType, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception exception) when (exception is FormatException or InvalidCastException or ArgumentException or OverflowException)
            {
            }

            // Reached when no rule applies or a conversion threw one of the filtered exceptions;
            // any other exception propagates.
            value = default;
            return false;
        }

        private void BeginExecution()
        {
            // Incremented first, so IsExecuting is already true when the handlers query
            // CanExecute.
            Interlocked.Increment(ref _runningExecutions);
            if (_options.PreventMultipleExecutions)
            {
                RaiseCanExecuteChanged();
            }

            if (!_options.KeepKeyboardVisible)
            {
                // HideKeyboard and TrackExecution may be null and are then skipped.
                _options.HideKeyboard?.Invoke();
            }

            if (!_options.OmitEventTracking)
            {
                _options.TrackExecution?.Invoke(_name);
            }

            foreach (var action in _options.PreExecutionActions)
            {
                // Runs after tracking, in list order.
                action();
            }
        }

        private void EndExecution()
        {
            try
            {
                // If a post-execution action throws, the count is still lowered, and the exception
                // then propagates to the caller.
                foreach (var action in _options.PostExecutionActions)
                {
                    action();
                }
            }
            finally
            {
                // Decremented before raising, so controls re-enable when they query again.
                Interlocked.Decrement(ref _runningExecutions);
                if (_options.PreventMultipleExecutions)
                {
                    RaiseCanExecuteChanged();
                }
            }
        }

        private static IDispatcher GetDispatcher()
        {
            try
            {
                // Off the UI thread the current-thread dispatcher can be null, so the app's
                // dispatcher is tried; any exception gives null.
                return Dispatcher.GetForCurrentThread() ?? Application.Current?.Dispatcher;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
