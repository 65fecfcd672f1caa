using System.Linq.Expressions;
using Lantedor.Mobile.Core.Commands;

namespace Lantedor.Mobile.Core.Services.Commands
{
    /// <summary>
    /// Makes the commands of view models. The <c>That...</c> and <c>With...</c> calls set up the next
    /// command built and return this builder, so they can be chained; each <c>Build</c> uses the set
    /// up made since the previous one and starts the next command afresh.
    /// </summary>
    public interface ICommandBuilder : IDisposable
    {
        /// <summary>
        /// The next command is logged and tracked under <paramref name="name"/>.
        /// </summary>
        ICommandBuilder WithName(string name);

        /// <summary>
        /// The next command re-queries its can-execute each time the property named by
        /// <paramref name="propertyExpression"/> (for example <c>() => IsBusy</c>) changes.
        /// </summary>
        ICommandBuilder ThatObservesProperty<T>(Expression<Func<T>> propertyExpression);

        /// <summary>
        /// The next command leaves the soft keyboard open when it runs (by default it hides it).
        /// </summary>
        ICommandBuilder ThatKeepsKeyboardVisibleWhenExecuted();

        /// <summary>
        /// The next command is not recorded in the usage analytics when it runs.
        /// </summary>
        ICommandBuilder ThatOmitsEventTracking();

        /// <summary>
        /// The next command cannot execute while one of its runs has not finished.
        /// </summary>
        ICommandBuilder ThatPreventsMultipleExecutions();

        /// <summary>
        /// The next command runs <paramref name="action"/> before each execution.
        /// </summary>
        ICommandBuilder WithPreExecutionAction(Action action);

        /// <summary>
        /// The next command runs <paramref name="action"/> after each execution, when it has finished
        /// (also when it failed).
        /// </summary>
        ICommandBuilder WithPostExecutionAction(Action action);

        IActionCommand Build(Action execute);

        IActionCommand Build(Action execute, Func<bool> canExecute);

        IAsyncCommand Build(Func<Task> execute);

        IAsyncCommand Build(Func<Task> execute, Func<bool> canExecute);

        IActionCommand<T> Build<T>(Action<T> execute);

        IActionCommand<T> Build<T>(Action<T> execute, Func<T, bool> canExecute);

        IAsyncCommand<T> Build<T>(Func<T, Task> execute);

        IAsyncCommand<T> Build<T>(Func<T, Task> execute, Func<T, bool> canExecute);
    }
}
