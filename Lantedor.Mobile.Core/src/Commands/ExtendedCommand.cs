using System.Windows.Input;
using Lantedor.Client.Enums;
using Lantedor.Resources;

namespace Lantedor.Mobile.Core.Commands
{
    /// <summary>
    /// Command offered as a choice in an action sheet or a menu: it has a label, given as the key of
    /// a resource string, and an optional icon. <see cref="ToString"/> gives the label in the
    /// current language, which is the text shown for the choice.
    /// </summary>
    public class ExtendedCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public ExtendedCommand(string textResourceKey, Action execute, Func<bool> canExecute = null)
        {
            TextResourceKey = textResourceKey;
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Key of the resource string used as label; null for a command without label.
        /// </summary>
        public string TextResourceKey { get; }

        /// <summary>
        /// Label in the current language.
        /// </summary>
        public string Text => TextResourceKey == null ? string.Empty : ResourcesProvider.GetString(TextResourceKey);

        /// <summary>
        /// Icon shown next to the label.
        /// </summary>
        public Icons? Icon { get; set; }

        /// <inheritdoc />
        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }

        /// <summary>
        /// Tells the bound controls to query <see cref="CanExecute"/> again.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The label in the current language.
        /// </summary>
        public override string ToString() => Text;
    }

    /// <summary>
    /// <see cref="ExtendedCommand"/> whose action takes a parameter of type <typeparamref name="T"/>.
    /// </summary>
    public class ExtendedCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public ExtendedCommand(string textResourceKey, Action<T> execute, Func<T, bool> canExecute = null)
        {
            TextResourceKey = textResourceKey;
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Key of the resource string used as label.
        /// </summary>
        public string TextResourceKey { get; }

        /// <summary>
        /// Label in the current language.
        /// </summary>
        public string Text => TextResourceKey == null ? string.Empty : ResourcesProvider.GetString(TextResourceKey);

        /// <summary>
        /// Icon shown next to the label.
        /// </summary>
        public Icons? Icon { get; set; }

        /// <inheritdoc />
        public bool CanExecute(object parameter) => parameter is T typed ? _canExecute?.Invoke(typed) ?? true : parameter == null && default(T) == null && (_canExecute?.Invoke(default) ?? true);

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute(parameter is T typed ? typed : default);
            }
        }

        /// <summary>
        /// Tells the bound controls to query <see cref="CanExecute"/> again.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The label in the current language.
        /// </summary>
        public override string ToString() => Text;
    }
}
