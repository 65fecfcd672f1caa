/*
 * Extends the view cell with a tap command and a second command that runs when the binding context
 * changes. The tap command's CanExecute result, cached in IsClickable, decides whether a tap runs
 * it. IsClickable is recomputed when the command is replaced, when its parameter changes, and when
 * the command raises CanExecuteChanged. The changing callback unsubscribes from the old command
 * before the changed callback subscribes to the new one. The other bindable properties only store
 * values for other code to read.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Components
{
    public class ExtendedViewCell : ViewCell
    {
        /// <summary>
        /// Starts false, so a cell with no command ignores taps.
        /// </summary>
        private bool _isClickable = false;

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command),
                typeof(ICommand),
                typeof(ExtendedViewCell),
                null,
                BindingMode.TwoWay,
                propertyChanging: OnCommandPropertyChanging,
                propertyChanged: OnCommandPropertyChanged);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                nameof(CommandParameter),
                typeof(object),
                typeof(ExtendedViewCell),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnCommandParameterPropertyChanged);

        public static readonly BindableProperty ShowSeparatorProperty =
            BindableProperty.Create(
                nameof(ShowSeparator),
                typeof(bool),
                typeof(ExtendedViewCell),
                true,
                BindingMode.TwoWay);

        /// <summary>
        /// Declared on the cell with a transparent default; nothing in this class applies it.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(
                nameof(BackgroundColor),
                typeof(Color),
                typeof(ExtendedViewCell),
                Colors.Transparent,
                BindingMode.TwoWay);

        public static readonly BindableProperty OnBindingContextChangedCommandProperty =
            BindableProperty.Create(
                nameof(OnBindingContextChangedCommand),
                typeof(ICommand),
                typeof(ExtendedViewCell),
                null,
                BindingMode.TwoWay);

        public static readonly BindableProperty OnBindingContextChangedCommandParameterProperty =
            BindableProperty.Create(
                nameof(OnBindingContextChangedCommandParameter),
                typeof(object),
                typeof(ExtendedViewCell),
                null,
                BindingMode.TwoWay);

        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(
            nameof(IsVisible),
            typeof(bool),
            typeof(ExtendedViewCell),
            true,
            BindingMode.TwoWay);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public bool ShowSeparator
        {
            get => (bool)GetValue(ShowSeparatorProperty);
            set => SetValue(ShowSeparatorProperty, value);
        }

        public bool IsClickable
        {
            get => _isClickable;

            // Only the command callbacks below set this. It raises PropertyChanged only on a real
            // change, so bindings to IsClickable stay current.
            private set
            {
                if (value == _isClickable)
                {
                    return;
                }

                _isClickable = value;
                OnPropertyChanged(nameof(IsClickable));
            }
        }

        public ICommand OnBindingContextChangedCommand
        {
            get => (ICommand)GetValue(OnBindingContextChangedCommandProperty);
            set => SetValue(OnBindingContextChangedCommandProperty, value);
        }

        public object OnBindingContextChangedCommandParameter
        {
            get => GetValue(OnBindingContextChangedCommandParameterProperty);
            set => SetValue(OnBindingContextChangedCommandParameterProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Requires both a command and a non-null parameter. With a null parameter the command
            // is skipped, even if CanExecute(null) would accept it.
            if (OnBindingContextChangedCommand != null && OnBindingContextChangedCommandParameter != null && OnBindingContextChangedCommand.CanExecute(OnBindingContextChangedCommandParameter))
            {
                OnBindingContextChangedCommand.Execute(OnBindingContextChangedCommandParameter);
            }
        }

        protected override void OnTapped()
        {
            base.OnTapped();

            // Uses the cached IsClickable rather than calling CanExecute again; one of the
            // callbacks below last set it.
            if (IsClickable == false)
            {
                return;
            }

            // Passes CommandParameter, the same argument IsClickable was last computed with.
            Command?.Execute(CommandParameter);
        }

        private static void OnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var descriptor = bindable as ExtendedViewCell;
            if (descriptor == null)
            {
                return;
            }

            // Evaluated against the current CommandParameter, which may not be set yet. Example:
            // if Command is bound first and CanExecute returns false for a null parameter,
            // IsClickable becomes false. Setting CommandParameter afterwards rechecks it and can
            // turn it true.
            if (newValue is ICommand command)
            {
                descriptor.IsClickable = command.CanExecute(descriptor.CommandParameter);
                // Removed again in OnCommandPropertyChanging when the command is replaced, so only
                // the current command stays subscribed.
                command.CanExecuteChanged += descriptor.OnCommandCanExecuteChanged;
            }
            else
            {
                // Clearing the command makes the cell unclickable.
                descriptor.IsClickable = false;
            }
        }

        private static void OnCommandPropertyChanging(BindableObject bindable, object oldValue, object newValue)
        {
            var descriptor = bindable as ExtendedViewCell;
            // There is nothing to unsubscribe when there was no previous command.
            if (descriptor == null || !(oldValue is ICommand command))
            {
                return;
            }

            command.CanExecuteChanged -= descriptor.OnCommandCanExecuteChanged;
        }

        private static void OnCommandParameterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var descriptor = bindable as ExtendedViewCell;
            if (descriptor == null)
            {
                return;
            }

            if (descriptor.Command != null)
            {
                // newValue is the parameter just stored, so this matches what OnTapped will pass.
                descriptor.IsClickable = descriptor.Command.CanExecute(newValue);
            }
        }

        /// <summary>
        /// Attached only to the current Command, so Command is non-null while this subscription
        /// exists.
        /// </summary>
        private void OnCommandCanExecuteChanged(object sender, EventArgs eventArgs)
        {
            IsClickable = Command.CanExecute(CommandParameter);
        }
    }
}
